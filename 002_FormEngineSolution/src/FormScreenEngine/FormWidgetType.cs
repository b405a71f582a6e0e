/*
 * Holds a widget type's name and ID as two settable strings.
 */
namespace FormScreenEngine
{
    public class FormWidgetType
    {
        public string Name { get; set; }
        public string ID { get; set; }
    }
}
