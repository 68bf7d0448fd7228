/*
 * Abstract Unity component that belongs to a Player and turns its own state into a JsonObject and
 * back. Its short and full names come from static string fields on the runtime type. Those fields
 * are found under the names held by the two constants. Saving is allowed only while its Player is
 * the active one.
 */
using System;
using System.Reflection;
using System.Text.Json.Nodes;
using JetBrains.Annotations;
using UnityEngine;

namespace Mimenia.SDK
{
    public abstract class PlayerStored : MonoBehaviour, ISerializable<JsonObject>
    {
        /// <summary>
        /// These strings are field names, not display names: a subclass declares a static string
        /// field with exactly this name, and the getters below read that field from the concrete
        /// type, including inherited and non-public fields.
        /// </summary>
        public const string NameShort = "NameShort";
        public const string NameFull = "NameFull";

        [NonSerialized, HideInInspector]
        public Player Player;

        [CanBeNull]
        public abstract JsonObject Serialize();
        public abstract void Deserialize([CanBeNull] JsonObject _data);

        public virtual string GetNameShort()
        {
            return GetType().GetStaticFieldValue<string>(NameShort, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
        }
        public virtual string GetNameFull()
        {
            return GetType().GetStaticFieldValue<string>(NameFull, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
        }

        public virtual bool CanSave()
        {
            // Compares by reference, so an equal but separate Player instance does not count as
            // active.
            return ReferenceEquals(Player.Active, Player);
        }
        public virtual void OnActivated()
        { }
        public virtual void OnDeactivated()
        { }
        public virtual void BeforeDeserialize()
        { }
    }

}
