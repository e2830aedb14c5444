/*
 * Stand-in for the Infobox Web Client, the host program that LdtMerge starts and that is not
 * available here. It reads its own .config (its program path plus ".config"), copies every file
 * of the folder named as first argument, or else of the folder "ldt" beside it, into the SavePfad
 * folder, and exits with the code of the appSettings entry "ExitCode", 0 when there is none.
 */
using System.Xml.Linq;

namespace InfoboxWebClient
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var configuration = XDocument.Load(Environment.ProcessPath + ".config").Root;
            var savePath = GetValue(configuration.Element("MIPSConfiguration")?.Element("MIPSParameterList"), "name", "SavePfad", "Wert");
            var exitCode = GetValue(configuration.Element("appSettings"), "key", "ExitCode", "value");
            var sourcePath = args.Length > 0 ? args[0] : Path.Join(AppContext.BaseDirectory, "ldt");

            Directory.CreateDirectory(savePath);
            foreach (var file in Directory.GetFiles(sourcePath))
            {
                File.Copy(file, Path.Join(savePath, Path.GetFileName(file)), true);
            }

            return int.TryParse(exitCode, out var code) ? code : 0;
        }

        private static string GetValue(XElement list, string keyAttribute, string key, string valueAttribute)
        {
            return list?.Elements("add").FirstOrDefault(x => (string)x.Attribute(keyAttribute) == key)?.Attribute(valueAttribute)?.Value;
        }
    }
}
