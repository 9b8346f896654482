// Replacement of the Boomlagoon.JSON library: the object the module starter is handed and
// passes on; it only holds values by key.
using System.Collections.Generic;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
    }
}
