// Stands in for the browser's script engine behind Silverlight's HtmlPage: Eval runs no script,
// it writes the script to standard error, as the browser's error console would show it.
namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
