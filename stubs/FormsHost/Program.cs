// Stand-in for the phone: starts the app as Android would and runs it as a text screen driven by
// typed commands (see Phone). No Android runs here.
using NORLETO.Integra.Mobile;

namespace FormsHost
{
    public static class Program
    {
        /// <summary>
        /// Settings are kept in the file given with --store, else in the user's local data folder.
        /// </summary>
        public static void Main(string[] args)
        {
            var index = Array.IndexOf(args, "--store");
            var store = index >= 0 && index + 1 < args.Length
                ? args[index + 1]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NORLETO.Integra.Mobile", "properties.json");

            var phone = new Phone(store, Console.Out);
            phone.Start(new App());
            phone.Loop(Console.In);
        }
    }
}
