/*
 * Stand-in for AvalonEdit's TextEditor, which the registry does not serve. MainUC's log box uses
 * only what WPF's TextBox already has: AppendText, ScrollToEnd, Clear, IsReadOnly and the font
 * and scroll bar properties that the XAML sets.
 */
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : TextBox
    {
    }
}
