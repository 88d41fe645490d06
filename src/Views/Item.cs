/*
 * Holds one row of the toolpath checklist: its label, tick, enabled state and free flag.
 */
namespace Library_PM_FAC.Views
{
    public class Item
    {
        public bool IsChecked { get; set; } //checkbox
        public string Label { get; set; } //name
        public bool IsEnabled { get; set; } //can it be checked? readonly
        public bool IsFree { get; set; }
    }
}
