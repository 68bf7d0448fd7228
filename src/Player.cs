using System.Text.Json.Nodes;
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Quests;

/// <summary>
/// A player and its modules, the PlayerStored components on its object. One player is active at a
/// time; only its modules save.
/// </summary>
public class Player : MonoBehaviour, ISerializable<JsonObject>
{
    public static Player Active { get; private set; }

    public static PlayerQuests Quests { get { return Active.quests; } }

    private readonly PlayerQuests quests = new PlayerQuests();
    private PlayerStored[] modules;

    void Awake()
    {
        modules = GetComponents<PlayerStored>();
        foreach ( var module in modules )
        {
            module.Player = this;
        }
    }

    public void Activate()
    {
        if ( Active != null )
        {
            foreach ( var module in Active.modules )
            {
                module.OnDeactivated();
            }
        }
        Active = this;
        foreach ( var module in modules )
        {
            module.OnActivated();
        }
    }

    public JsonObject Serialize()
    {
        var data = new JsonObject();
        foreach ( var module in modules )
        {
            if ( module.CanSave() )
            {
                data[module.GetNameShort()] = module.Serialize();
            }
        }
        return data;
    }

    /// <summary>
    /// Every module gets BeforeDeserialize first, then its own data, or null when the data lacks it.
    /// </summary>
    public void Deserialize( JsonObject _data )
    {
        foreach ( var module in modules )
        {
            module.BeforeDeserialize();
        }
        foreach ( var module in modules )
        {
            module.Deserialize( _data[module.GetNameShort()] as JsonObject );
        }
    }
}
