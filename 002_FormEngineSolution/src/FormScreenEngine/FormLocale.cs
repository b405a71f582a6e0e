/*
 * A plain data holder that pairs a settable Name string with a Code string.
 */
using ProtoBuf;

namespace FormScreenEngine
{
    public class FormLocale
    {
        public string Name { get; set; }

        public string Code { get; set; }
    }
}
