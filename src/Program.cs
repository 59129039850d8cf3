using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Windows.Forms;

namespace oblevan
{
    class Program
    {
        static void Main(string[] args)
        {
            string sageDir = "C:/ProgramData/Sage/";

            if (Directory.Exists(sageDir + "GNI7")) {
                add_arc("GNI7");
            }

            if (Directory.Exists(sageDir + "FI7"))
            {
                add_arc("FI7");
            }
            if (Directory.Exists(sageDir + "CI7"))
            {
                add_arc("CI7");
            }
            if (Directory.Exists(sageDir + "BTG"))
            {
                add_arc("BTG");
            }
            if (Directory.Exists(sageDir + "CEMi7"))
            {
                add_arc("CEMi7");
            }
            MessageBox.Show("Modifications des onglets Intuisage effectuées", "www.helpdesk-provider.example");
        }

        static private void add_arc(string logi)
        {
            string p = "C:/ProgramData/Sage/"+logi+"/IntuiSage/Config/menu.json";


            dynamic menu = JsonConvert.DeserializeObject(File.ReadAllText(p));
            // Moves the welcome tab from first to second place by swapping it with the next item,
            // so the menu needs at least two items. If the welcome tab is anywhere else, the order
            // stays as it is.
            if (menu["items"][0]["id"] == "accueil")
            {
                JObject welcomeTab = menu["items"][0];
                menu["items"][0] = menu["items"][1];
                menu["items"][1] = welcomeTab;
            }
            bool addTab = true;
            for (int i=0; i < menu["items"].Count; i++) {
                // An existing support or management tab stops the link being added, so running
                // this again adds no duplicate.
                if (menu["items"][i]["id"] == "assistanceapi" || menu["items"][i]["id"] == "arcgestion") {
                    addTab = false;
                    break;
                }
            }
            if (addTab)
            {
                JObject item = new JObject(
                            new JProperty("id", "assistanceapi"),
                            new JProperty("name", "Helpdesk-Provider"),
                            new JProperty("url", "http://www.helpdesk-provider.example/sage/intuisage.php")
                            );
                // The new tab goes at the end of the menu.
                menu["items"].Add(item);
            }



            // Rewrites the whole file from the edited tree, so its original formatting is not
            // kept.
            File.WriteAllText(p, menu.ToString());
        }
    }
}
