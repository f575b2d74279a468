/*
 * Exercises the running GBATXT page over HTTP against sixteen text files that the constructor
 * writes before each test and Dispose deletes afterwards. Tests fetch the page, then post it back
 * with its scraped hidden fields plus box values and a button or grid event, and check which file
 * links come back and in what order.
 */
using System.Text.RegularExpressions;
using Xunit;

// Drives the page that start.sh serves, over HTTP, on files written into its fileplace folder (src/GBAFile).
public class GBATextTests : IDisposable
{
    const string Site = "http://127.0.0.1:8080/";
    const string Url = Site + "GBATXT.aspx?MenuID=GBA027";
    /// <summary>
    /// Climbs four levels from the test build output directory to reach the page's file folder.
    /// </summary>
    static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "../../../../src/GBAFile");
    readonly HttpClient http = new HttpClient();
    readonly List<string> files = new List<string>();

    public GBATextTests()
    {
        Directory.CreateDirectory(Folder);
        // Dates, machine letters and lot numbers overlap across these names so each search narrows
        // differently, and the twelve P files share one date to fill more than one grid page.
        var names = new[] { "GB1151214A01", "GB1151213B01", "GB1151214B02", "GB1151212A03" };
        foreach (var name in names.Concat(Enumerable.Range(1, 12).Select(i => $"GB1140101P{i:00}")))
        {
            var path = Path.Combine(Folder, name + ".txt");
            File.WriteAllText(path, "GBA " + name);
            // A fixed write time lets the listing test look for one exact timestamp cell.
            File.SetLastWriteTime(path, new DateTime(2020, 1, 2, 3, 4, 5));
            files.Add(path);
        }
    }

    public void Dispose() => files.ForEach(File.Delete);

    // Posts the page back with its hidden fields, the boxes and the button or event given.
    async Task<string> Post(string page, params (string, string)[] fields)
    {
        // Captures the double-underscore hidden inputs such as view state, which a postback needs;
        // the given fields are then added or overwrite them.
        var form = Regex.Matches(page, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        foreach (var (name, value) in fields) form[name] = value;
        var response = await http.PostAsync(Url, new FormUrlEncodedContent(form));
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// Sending the button's name with its caption is how the page tells which button was pressed.
    /// </summary>
    Task<string> Search(string page, string date, string number, string lot) =>
        Post(page, ("txtDate", date), ("txtNumber", number), ("txtLotNumber", lot), ("butSearch", "查詢"));

    /// <summary>
    /// Keeps link texts in page order, so equality checks also check sort order.
    /// </summary>
    static string[] Listed(string page) => Regex.Matches(page, ">(GB\\w+)</a>").Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public async Task OpensWithFormForPermittedMenu()
    {
        var page = await http.GetStringAsync(Url);
        foreach (var id in new[] { "form1", "txtDate", "txtNumber", "txtLotNumber" }) Assert.Contains($"id=\"{id}\"", page);
        Assert.Contains("value=\"查詢\"", page);
        Assert.Contains("value=\"重置\"", page);
    }

    [Theory]
    [InlineData("GBA999")]
    [InlineData("")]
    public async Task RefusesUnknownOrEmptyMenuID(string menuID)
    {
        var response = await http.GetAsync(Site + "GBATXT.aspx?MenuID=" + menuID);
        // The bare alert has no meta tag: the browser learns the encoding from the header alone.
        Assert.Equal("utf-8", response.Content.Headers.ContentType?.CharSet);
        var page = await response.Content.ReadAsStringAsync();
        Assert.Contains("alert('您沒有權限進入此單元。')", page);
        Assert.DoesNotContain("<form", page);
    }

    [Fact]
    public async Task SearchWithoutConditionAsksForOne()
    {
        var page = await Search(await http.GetStringAsync(Url), "", "", "");
        Assert.Contains("alert('請輸入其一條件！！')", page);
        Assert.Empty(Listed(page));
    }

    [Fact]
    public async Task SearchesByLotDateMachineAndDateWithMachineNewestFirst()
    {
        var page = await http.GetStringAsync(Url);
        // Lot 1151214A matches only A01; date 1151214 matches B02 and A01; machine A matches A01
        // and A03 across dates; date and machine together leave only B02.
        Assert.Equal(new[] { "GB1151214A01" }, Listed(await Search(page, "", "", "1151214A")));
        Assert.Equal(new[] { "GB1151214B02", "GB1151214A01" }, Listed(await Search(page, "1151214", "", "")));
        Assert.Equal(new[] { "GB1151214A01", "GB1151212A03" }, Listed(await Search(page, "", "A", "")));
        Assert.Equal(new[] { "GB1151214B02" }, Listed(await Search(page, "1151214", "B", "")));
        // A wildcard typed in a box matches only itself.
        Assert.Empty(Listed(await Search(page, "%", "", "")));
    }

    [Fact]
    public async Task PageTwoShowsTheRest()
    {
        // The first page holds ten of the twelve P files.
        var first = await Search(await http.GetStringAsync(Url), "1140101", "", "");
        Assert.Equal(10, Listed(first).Length);
        // The boxes are resent so the paging postback repeats the same search, and Page$2 on the
        // grid asks for the second page.
        var second = await Post(first, ("txtDate", "1140101"), ("txtNumber", ""), ("txtLotNumber", ""),
            ("__EVENTTARGET", "gvGBAList"), ("__EVENTARGUMENT", "Page$2"));
        // The last two are the lowest numbers, P02 before P01, so the list runs in descending
        // order.
        Assert.Equal(new[] { "GB1140101P02", "GB1140101P01" }, Listed(second));
    }

    [Fact]
    public async Task ResetEmptiesTheBoxes()
    {
        var page = await Post(await http.GetStringAsync(Url), ("txtDate", "1151214"), ("txtNumber", "A"), ("txtLotNumber", "1151214A"), ("butRe", "重置"));
        foreach (var id in new[] { "txtDate", "txtNumber", "txtLotNumber" })
            Assert.Matches($"<input type=\"text\" maxlength=\"\\d\" name=\"{id}\" id=\"{id}\" />", page);
    }

    [Fact]
    public async Task ListedFileOpensThroughItsLinkAndShowsItsWriteTime()
    {
        var page = await Search(await http.GetStringAsync(Url), "", "", "1151214A");
        // The write time is shown as year/month/day and 24-hour time.
        Assert.Contains("<td>2020/01/02 03:04:05</td>", page);
        // The href is relative to the site root, and fetching it returns the text the constructor
        // wrote.
        var link = Regex.Match(page, "href=\"([^\"]+)\"[^>]*>GB1151214A01<").Groups[1].Value;
        Assert.Equal("GBA GB1151214A01", await http.GetStringAsync(Site + link));
    }
}
