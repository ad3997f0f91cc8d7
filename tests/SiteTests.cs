/*
 * Drives the Junk_Accept page end to end: the Site fixture, shared by every SiteTests test, starts
 * the stack once through run.sh, waits until the page answers, and fills and posts the page's form
 * as a browser would. Tests check the page over HTTP and read or set Junk_State.Edit_state
 * straight through SqlClient on port 1433; as the database is shared, the save test works on
 * declaration 2, which no other test uses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// Starts the site with run.sh (SQL Server stand-in with db/sample.sql, fastcgi-mono-server4, nginx) and stops it after the tests.
public class Site : IDisposable
{
	public const string Page = "http://127.0.0.1:8080/Toxic3/Junk_Accept.aspx";
	/// <summary>
	/// Redirects are not followed, so the edit test sees the 302 and its Location header instead of
	/// a request to Toxic2.
	/// </summary>
	public readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
	readonly Process run;

	public Site()
	{
		var root = AppDomain.CurrentDomain.BaseDirectory;
		while (!System.IO.File.Exists(System.IO.Path.Combine(root, "run.sh"))) root = System.IO.Path.GetDirectoryName(root.TrimEnd('/'));
		run = Process.Start(new ProcessStartInfo("bash", "run.sh") { WorkingDirectory = root, UseShellExecute = false });
		// Polls once a second; a refused connection comes out of .Result as an AggregateException,
		// swallowed only while the five minutes last and run.sh still runs, so afterwards it
		// propagates and the fixture fails.
		for (var until = DateTime.Now.AddMinutes(5); ; Thread.Sleep(1000))
		{
			try { if (Http.GetAsync(Page).Result.IsSuccessStatusCode) return; }
			catch (AggregateException) when (DateTime.Now < until && !run.HasExited) { }
		}
	}

	public void Dispose()
	{
		Process.Start("kill", run.Id.ToString()).WaitForExit();
		run.WaitForExit();
	}

	// Posts the form of a page back as a browser does: its hidden and text fields, the selected options, the clicked button and what the user typed.
	public HttpResponseMessage Post(string html, string button, params string[] typed)
	{
		var form = new Dictionary<string, string>();
		// Only inputs whose type attribute comes first, as the page renders them, are taken;
		// values are HTML-decoded so the post carries the text, not its entities.
		foreach (Match input in Regex.Matches(html, "<input type=\"(?:hidden|text)\"[^>]*>"))
			form[Attribute(input.Value, "name")] = WebUtility.HtmlDecode(Attribute(input.Value, "value"));
		// Takes each select's selected option; a select with none posts an empty string, since a
		// failed match gives an empty group.
		foreach (Match select in Regex.Matches(html, "<select name=\"(\\w+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
			form[select.Groups[1].Value] = Regex.Match(select.Groups[2].Value, "selected=\"selected\" value=\"(\\w*)\"").Groups[1].Value;
		form[button] = "x";
		// typed holds name, value pairs; they override what was scraped, so a test changes only
		// the fields it names.
		for (int i = 0; i < typed.Length; i += 2) form[typed[i]] = typed[i + 1];
		return Http.PostAsync(Page, new FormUrlEncodedContent(form)).Result;
	}

	public string LookUp(string id) => Post(Http.GetStringAsync(Page).Result, "B_Accept", "T_ID", id).Content.ReadAsStringAsync().Result;

	static string Attribute(string tag, string name) => Regex.Match(tag, name + "=\"([^\"]*)\"").Groups[1].Value;
}

public class SiteTests : IClassFixture<Site>
{
	readonly Site site;
	public SiteTests(Site site) { this.site = site; }

	static string Text(HttpResponseMessage answer) => answer.Content.ReadAsStringAsync().Result;

	[Fact]
	public void LookUpShowsTheDeclarationWithItsDetailRowsAndTodaysDate()
	{
		var page = site.LookUp("1");
		Assert.DoesNotContain("id=\"Panel1\"", page);
		foreach (var shown in new[] { "A1234567", "台灣化學股份有限公司", "王大明", "A123456789", "P7654321", "許可證第00123號", ">製造使用<",
			"台灣化學桃園廠", "(03)3456789-1234分機56", "lab@example.com", "115年03月05日", "001-01汞", "25公斤", "桃園市",
			"<pre>廢棄前已妥善封存</pre>", "href=\"..\\Toxic2\\photo\\p1.jpg\"" })
			Assert.Contains(shown, page);
		Assert.Equal(2, Regex.Matches(page, "<TR align=left >").Count);
		Assert.Contains("<FONT size=2 >002-01多氯聯苯</FONT></TD><TD><FONT size=2 >8公升</FONT></TD><TD><FONT size=2 >5公升</FONT></TD><TD><FONT size=2 >二號倉庫</FONT></TD><TD><FONT size=2 >密封桶", page);
		var today = DateTime.Now;
		// The date lists show the ROC year unpadded, e.g. 2025 gives 114; both date rows show
		// today here, while declaration 3 shows its own dates.
		var date = new[] { (today.Year - 1911).ToString(), today.ToString("MM"), today.ToString("dd") };
		Assert.Equal(date.Concat(date), Selected(page));
		Assert.Equal(new[] { "103", "01", "20", "103", "01", "25" }, Selected(site.LookUp("3")));

		// The page gives its connection back to the pool: after ten more look-ups it holds one to the SQL Server stand-in, the tests at most one.
		for (int i = 0; i < 10; i++) site.LookUp("1");
		Assert.InRange(System.IO.File.ReadLines("/proc/net/tcp").Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			.Count(f => f[2].EndsWith(":0599") && f[3] == "01"), 1, 2);
	}

	[Fact]
	public void LookUpOfAnUnknownIdAlertsAndKeepsTheForm()
	{
		var page = site.LookUp("999");
		Assert.Contains("無此聲明書流水號資料", page);
		Assert.Contains("id=\"Panel1\"", page);
		Assert.DoesNotContain("id=\"Panel2\"", page);
	}

	[Fact]
	public void SaveInsertsThenUpdatesTheAcceptanceAndMarksTheDeclaration()
	{
		var page = site.LookUp("2");
		Assert.DoesNotContain("HL_Photo", page);
		Assert.DoesNotContain("<TR align=left >", page);
		// Loaded before the first save, this page stands for a second clerk; its later post must
		// fail after Edit_state is set back to 1, and leave it at 1.
		var secondClerk = site.LookUp("2");
		var saved = Text(site.Post(page, "Button3", "T_opinion", "同意備查", "T_NAME", "林小華", "T_ACCNO1", "環署毒字第1號", "T_ACCNO2", "環署毒字第2號",
			"D_REC_Y", "114", "D_REC_M", "02", "D_REC_D", "03", "D_DIS_Y", "113", "D_DIS_M", "11", "D_DIS_D", "30"));
		Assert.Contains("alert('資料處理完成。')", saved);
		Assert.DoesNotContain("id=\"Button3\"", saved);
		Assert.Equal("0", EditState("2"));
		EditState("2", "1");
		Assert.Contains("資料儲存失敗", Text(site.Post(secondClerk, "Button3", "T_opinion", "重複", "T_ACCNO1", "3", "T_ACCNO2", "4")));
		Assert.Equal("1", EditState("2"));

		page = site.LookUp("2");
		foreach (var shown in new[] { "value=\"同意備查\"", "value=\"林小華\"", "value=\"環署毒字第1號\"", "value=\"環署毒字第2號\"" })
			Assert.Contains(shown, page);
		Assert.Equal(new[] { "114", "02", "03", "113", "11", "30" }, Selected(page));
		Assert.Contains("alert('資料處理完成。')", Text(site.Post(page, "Button3", "T_opinion", "補件後同意")));
		Assert.Contains("value=\"補件後同意\"", site.LookUp("2"));
	}

	[Fact]
	public void SaveRefusesABadCharacterOrAnEmptyFieldAndSavesNothing()
	{
		var page = site.LookUp("1");
		Assert.Contains("不被系統接受的字元", Text(site.Post(page, "Button3", "T_opinion", "同意-備查", "T_ACCNO1", "1", "T_ACCNO2", "2")));
		Assert.Contains("備查意見或建檔人員或核准文號未輸入", Text(site.Post(page, "Button3", "T_opinion", "同意備查", "T_ACCNO1", "1")));
		Assert.Equal("1", EditState("1"));
		Assert.DoesNotContain("value=\"同意", site.LookUp("1"));
	}

	[Fact]
	public void EditRedirectsToTheDeclarationInToxic2()
	{
		var answer = site.Post(site.LookUp("1"), "B_Edit");
		Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
		Assert.Equal("/Toxic2/E_Junk_State.aspx?ID=1", answer.Headers.Location.OriginalString);
	}

	static IEnumerable<string> Selected(string page) =>
		Regex.Matches(page, "selected=\"selected\" value=\"(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value);

	// Reads a declaration's Edit_state, after setting it when a value is given (as Toxic2's editor does).
	static string EditState(string id, string set = null)
	{
		using (var conn = new System.Data.SqlClient.SqlConnection("server=127.0.0.1,1433;database=Toxic;user id=toxic;password=toxic"))
		using (var command = new System.Data.SqlClient.SqlCommand((set == null ? "" : "update Junk_State set Edit_state=@Set where ID=@ID ") + "select Edit_state from Junk_State where ID=@ID", conn))
		{
			command.Parameters.AddWithValue("@ID", id);
			command.Parameters.AddWithValue("@Set", (object)set ?? DBNull.Value);
			conn.Open();
			return (string)command.ExecuteScalar();
		}
	}
}
