/*
 * Counts each bundle the active player buys and saves the counts as one JSON object. Serialize
 * writes each bundle id as a key with its count; Deserialize clears first, so null data, which
 * Player.Deserialize passes for a missing section, leaves no counts.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Mimenia.SDK.Items
{
    /// <summary>
    /// The player's count of each bundle it holds.
    /// </summary>
    public class PlayerItems : PlayerStored
    {
        public new const string NameShort = "items";
        public new const string NameFull = "Player items";

        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        /// <summary>
        /// Gives the active player one more of the bundle.
        /// </summary>
        public static void purchase( string _bundle )
        {
            var items = Player.Active.GetComponent<PlayerItems>();
            // GetValueOrDefault gives 0 for a bundle not yet bought, so a first purchase stores 1.
            items.counts[_bundle] = items.counts.GetValueOrDefault( _bundle ) + 1;
        }

        public override JsonObject Serialize()
        {
            var data = new JsonObject();
            foreach ( var pair in counts )
            {
                data[pair.Key] = pair.Value;
            }
            return data;
        }

        public override void Deserialize( JsonObject _data )
        {
            counts.Clear();
            if ( _data == null )
            {
                return;
            }
            foreach ( var pair in _data )
            {
                counts[pair.Key] = (int)pair.Value;
            }
        }
    }
}
