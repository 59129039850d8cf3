using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

public class ProgramTests
{
    // Runs Main where only one product's menu is laid, closes its message box, returns its title and the menu.
    static (string title, JObject menu) RunMain(string product, string menu)
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        string file = Path.Combine(dir, "C:/ProgramData/Sage/" + product + "/IntuiSage/Config/menu.json");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, menu);
        Environment.CurrentDirectory = dir;
        var main = Type.GetType("oblevan.Program, Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        Exception error = null;
        var thread = new Thread(() => { try { main.Invoke(null, new object[] { new string[0] }); } catch (Exception e) { error = e; } });
        thread.Start();
        Form box = null;
        for (int i = 0; i < 300 && box == null && thread.IsAlive; i++)
        {
            Thread.Sleep(100);
            box = Application.OpenForms.Cast<Form>().FirstOrDefault();
        }
        string title = box?.Text;
        box?.Invoke((Action)box.Close);
        Assert.True(thread.Join(30000));
        Assert.Null(error);
        return (title, JObject.Parse(File.ReadAllText(file)));
    }

    static string Ids(JObject menu) => string.Join(",", menu["items"].Select(item => (string)item["id"]));

    [Fact]
    public void MainEditsTheMenuAndShowsTheMessage()
    {
        var (title, menu) = RunMain("FI7", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/menu.json")));

        Assert.Equal("www.helpdesk-provider.example", title);
        Assert.Equal("comptabilite,accueil,tiers,assistanceapi", Ids(menu));
        Assert.Equal("Comptabilité", (string)menu["items"][0]["name"]);
        Assert.Equal("Helpdesk-Provider http://www.helpdesk-provider.example/sage/intuisage.php", menu["items"][3]["name"] + " " + menu["items"][3]["url"]);
    }

    // Absent product folders are skipped in every case: only the one named is laid.
    [Theory]
    [InlineData("GNI7", "accueil,a", "a,accueil,assistanceapi")]
    [InlineData("CEMi7", "a,accueil", "a,accueil,assistanceapi")]
    [InlineData("CI7", "accueil,assistanceapi", "assistanceapi,accueil")]
    [InlineData("BTG", "a,arcgestion", "a,arcgestion")]
    public void TabRules(string product, string ids, string expected)
    {
        var (_, menu) = RunMain(product, "{items:[{id:'" + ids.Replace(",", "'},{id:'") + "'}]}");

        Assert.Equal(expected, Ids(menu));
    }
}
