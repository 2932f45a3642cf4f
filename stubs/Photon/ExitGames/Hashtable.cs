// Stand-in for ExitGames.Client.Photon.Hashtable: Photon's key/value table, whose indexer yields null for a missing key.
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable()
        {
        }

        public Hashtable(int x) : base(x)
        {
        }

        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }

        // Lists the entries with their types, as Photon's own ToString does.
        public override string ToString()
        {
            var sb = new StringBuilder("{");
            foreach (KeyValuePair<object, object> entry in this)
            {
                if (sb.Length > 1) sb.Append(", ");
                sb.Append('(').Append(entry.Key.GetType().Name).Append(')').Append(entry.Key).Append('=');
                if (entry.Value == null) sb.Append("null");
                else sb.Append('(').Append(entry.Value.GetType().Name).Append(')').Append(entry.Value);
            }
            return sb.Append('}').ToString();
        }
    }
}
