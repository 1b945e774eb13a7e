// Stand-in for the DevExpress.XamarinForms.Grid package (not served here): only the members the app calls.
namespace DevExpress.XamarinForms.DataGrid
{
    public static class Initializer
    {
        // The real one makes sure the assembly is loaded before XAML names it; referencing the class does that here.
        public static void Init()
        {
        }
    }
}
