// The splash and the menu's pages played from the start through Host's scene builders, with
// GameWeb answering the web pages; the wrong inputs each page checks are grouped at the end.
using System;
using System.Linq;
using System.Threading;
using GameWeb;
using UnityEngine;
using Xunit;

public class MenuTests : IDisposable
{
	/// <summary>
	/// Shared numbering for NewAccount. Interlocked.Increment gives each concurrent caller a
	/// distinct n, so mails, mobiles and names never collide between tests.
	/// </summary>
	static int accounts;
	/// <summary>
	/// Looked up again on each access, so a relaunch or level load in the middle of a test is
	/// followed instead of pointing at the old menu.
	/// </summary>
	static Menu M { get { return Play.Find<Menu>(); } }
	/// <summary>
	/// Menu_Details holds what the menu learned: the signed-in name, the settings, masters and
	/// picture lists.
	/// </summary>
	static Menu_Details D { get { return Play.Find<Menu_Details>(); } }

	/// <summary>Leaves no level running (nor a quit asked for) to the tests that follow.</summary>
	public void Dispose() { Engine.Reset(); }

	/// <summary>Host from the splash to the menu's first page.</summary>
	static void Launch(bool keepPrefs = false) { Play.Start(keepPrefs); Play.Run("wait 6"); }

	/// <summary>The number of the k-th button on screen showing this text.</summary>
	static int Button(string text, int k = 1)
	{
		// Menu captions may be drawn either as typed or after Play.Farsi's letter joining, so both
		// forms count as a match.
		string shaped = Play.Farsi(text);
		// seen counts only matching buttons, and i + 1 turns the list index into the 1-based
		// control number. If matches sit at indices 3 and 7, Button(text, 2) returns 8.
		for (int i = 0, seen = 0; i < GUI.Controls.Count; i++)
			if (GUI.Controls[i].kind == "Button" && (GUI.Controls[i].text == text || GUI.Controls[i].text == shaped) && ++seen == k) return i + 1;
		// The message includes Play.Screen(), so a failing test shows what was drawn.
		throw new InvalidOperationException("no button \"" + text + "\" " + k + " on screen:\n" + Play.Screen());
	}

	/// <summary>Clicks the buttons one after another, each in the page its forerunner led to.</summary>
	static void Tap(params string[] texts) { foreach (var t in texts) Play.Run("click " + Button(t) + "\nwait 0.3"); }
	/// <summary>
	/// For pages that show the same caption twice, such as the edit page, where the second apply
	/// button belongs to the password.
	/// </summary>
	static void TapSecond(string text) { Play.Run("click " + Button(text, 2) + "\nwait 0.3"); }
	/// <summary>
	/// For buttons that carry only a picture, such as news, works and the help arrows.
	/// </summary>
	static void TapPicture(Texture pic) { Play.Run("click " + Play.Control(c => c.kind == "Button" && c.background == pic) + "\nwait 0.3"); }
	/// <summary>
	/// Taps the first button with that caption, which closes the message box that is up.
	/// </summary>
	static void Ok() { Tap("باشه"); }

	/// <summary>Types into the text fields on screen in order; null leaves a field as it is.</summary>
	static void Fill(params string[] texts)
	{
		// The i-th field maps to its control number through Play.Field. A null skips a field, so
		// Fill(null, "1234") types only into the second one.
		for (int i = 0; i < texts.Length; i++) if (texts[i] != null) Play.Run("type " + Play.Field(i + 1) + " " + texts[i]);
	}

	/// <summary>Asserts that message box num is up; ok closes it.</summary>
	static void Box(int num, bool ok = false)
	{
		// show_loading is what these tests treat as "a message box is up". The box is then
		// identified by number rather than by its text.
		Assert.True(M.show_loading, "no box on screen:\n" + Play.Screen());
		Assert.Equal(num, M.message_box_num);
		if (ok) Ok();
	}

	/// <summary>Posts "name=value&amp;..." to a GameWeb page directly.</summary>
	static void Post(string page, string fields)
	{
		// "a=1&b=2" becomes {a: 1, b: 2}. A value must not contain '&' or '=', and a repeated name
		// makes ToDictionary throw.
		Play.Web.Pages.Answer("/Products/black_and_white/" + page, fields.Split('&').Select(f => f.Split('=')).ToDictionary(f => f[0], f => f[1]));
	}

	/// <summary>A new account kept by GameWeb (password 1234), with karma recorded as after a match.</summary>
	static Account NewAccount(int karma = 0)
	{
		int n = Interlocked.Increment(ref accounts);
		string mail = "menu" + n + "@example.com";
		Post("login_v1_2.php", "action=nhb_login&mail=" + mail + "&mobile=0913" + n.ToString("D7") + "&name=Menu" + n + "&pass=1234");
		// Kills 12 and deaths 3 are what the profile test later expects to see.
		if (karma > 0) Post("star_record.php", "action=record&mail=" + mail + "&karma=" + karma + "&kill=12&death=3");
		// Single throws unless the login page stored exactly one account with this mail.
		return Play.Web.Pages.Accounts.Single(a => a.Mail == mail);
	}

	/// <summary>Signs in from the login page and closes the welcome box and the first run's updates page.</summary>
	static void SignIn(Account a)
	{
		Launch();
		Fill(a.Mail, a.Pass);
		// Login, then OK on the welcome box, then OK on the updates page that a first run shows.
		Tap("ورود", "باشه", "باشه");
		Assert.Equal(Menu.menu_items.main, M.page);
	}

	[Fact]
	public void SplashLeadsToTheLoginPageWithNewsAndAdvertPictures()
	{
		// Makes sure at least one account exists, so the total user count checked below cannot be
		// "0".
		NewAccount();
		Play.Start();
		// At 1 s the splash is still up. Six seconds in all reach S0, which is why Launch waits 6.
		Play.Run("wait 1");
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.Contains(GUI.Controls, c => c.kind == "Texture" && c.text.Contains("splash_bg"));
		Play.Run("wait 5");
		Assert.Equal("S0", Application.loadedLevelName);
		Assert.True(M.page == Menu.menu_items.login && M.signin && !M.show_loading);
		// The two fields are the mail and the password.
		Assert.Equal(2, GUI.Controls.Count(c => c.kind == "TextField"));
		// ToFarsi joins the letters: the labels hold Arabic presentation forms.
		Assert.Contains(GUI.Controls, c => c.text.Any(ch => ch >= '\uFB50' && ch <= '\uFEFF'));
		Assert.True(Button("ورود") > 0 && Button("ثبت نام") > 0 && GUI.Controls.Exists(c => c.background == M.news[0].pic));
		Assert.Equal("127.0.0.1", D.masters_ip[0].ip);
		Assert.Equal(Play.Web.Pages.Accounts.Count.ToString(), M.total_users);
		// masters_v25.xml's total_users flag with a multiplier of 0 shows the count as it is.
		Assert.NotEqual("0", M.total_users);
		// The label sits 280 above the bottom of a 768-high screen.
		M.multiple_user = 0;
		Play.Run("wait 0.1");
		Assert.Contains(GUI.Controls, c => c.kind == "Label" && c.rect.y == 768 - 280 && c.text == M.total_users);
		Assert.True(M.news.Count == 3 && M.news.All(n => n.pic.width == 925 && n.pic.height == 540));
		// Six advert pictures of 512x256 are downloaded at the menu, while the billboard test uses
		// the first four.
		Assert.True(D.advers_pics.Count == 6 && D.advers_pics.All(a => a.pic.width == 512 && a.pic.height == 256));
	}

	[Fact]
	public void NoticesOfMastersXmlStayUp()
	{
		// Play.Web is shared by every test, so the flags are cleared even if an assertion fails.
		try
		{
			Play.Web.UpdateAvailable = true;
			Launch();
			Play.Run("wait 1");
			// An available update puts up box 26, whose download button opens the studio's
			// download page.
			Box(26);
			Play.Run("click " + Play.Control("دانلود"));
			Assert.Contains("OpenURL: http://www.studio.example/blackandwhite.php#download", Play.Log);
			Play.Web.UpdateAvailable = false;
			Play.Web.Inactive = true;
			Launch();
			// An inactive game puts up box 25, whose exit button asks the engine to quit.
			Box(25);
			Play.Run("click " + Play.Control("خروج"));
			Assert.True(Engine.QuitRequested);
		}
		finally { Play.Web.UpdateAvailable = Play.Web.Inactive = false; }
	}

	[Fact]
	public void RegisterStoresTheAccount()
	{
		Launch();
		Tap("ثبت نام");
		// The field order is mail, mobile, name, password, as the stored account below confirms.
		Fill("new.player@example.com", "09351112233", "New Player", "4321");
		Tap("ارسال");
		Box(9);
		var a = Play.Web.Pages.Accounts.Single(x => x.Mail == "new.player@example.com");
		Assert.Equal(("09351112233", "New Player", "4321"), (a.Mobile, a.Name, a.Pass));
		Ok();
		// OK returns to the sign-in page.
		Assert.True(M.signin && !M.stepOneLogin);
	}

	[Fact]
	public void SignInWelcomesThePlayerAndKeepsTheLogin()
	{
		var a = NewAccount();
		Launch();
		Fill(a.Mail, "1234");
		Tap("ورود");
		Box(10);
		Assert.True(Play.Shows("خوش آمدید.") && Play.Shows(a.Name));
		// The welcome fills Menu_Details with the account's name and mobile.
		Assert.Equal((a.Name, a.Mobile), (D.name, D.mobile_number));
		Ok();
		Assert.Equal(Menu.menu_items.updates, M.page);   // the first run shows the updates once
		Ok();
		Launch(keepPrefs: true);
		// With the prefs kept, the relaunch pre-fills both fields from the saved login.
		Assert.Equal(new[] { a.Mail, "1234" }, GUI.Controls.Where(c => c.kind == "TextField").Select(c => c.text));
		Tap("ورود");
		// The second sign-in skips the updates page: one OK reaches the main page.
		Box(10, ok: true);
		Assert.Equal(Menu.menu_items.main, M.page);
	}

	[Fact]
	public void PasswordReminderAnswersForAKnownMail()
	{
		var a = NewAccount();
		Launch();
		Tap("رمزم یادم نیست");
		Fill(a.Mail);
		Tap("ارسال");
		Box(21, ok: true);
		Assert.True(M.signin && !M.pass_remind);
	}

	[Fact]
	public void ProfileShowsTheAccountThenScoreBecomesMoneyAndCashIsRequested()
	{
		var a = NewAccount(karma: 300000);
		SignIn(a);
		Tap("پروفایل");
		foreach (var (value, caption) in new[] { (a.Name, "نام : "), (a.Mail, "پست الکترونیکی :"), (a.Mobile, "شماره موبایل : "),
			(a.LoginDate, "تاریخ عضویت : "), ("300000", "امتیاز : "), ("12", "تعداد کشتن ها : "), ("3", "تعداد مردن ها : ") })
			Assert.True(Play.Shows(value + "  " + Play.Farsi(caption)), value + " not on the profile:\n" + Play.Screen());
		// Before any score is converted there is no money, and the request button is disabled.
		Assert.False(GUI.Controls[Button("ارسال در خواست") - 1].enabled);
		Tap("تبدیل به پول");
		Box(23, ok: true);
		// Conversion moves the whole score into money: 300000 score becomes 300000 money.
		Assert.Equal((0, 300000), (D.score, D.money));
		Tap("ارسال در خواست");
		Box(24, ok: true);
		// The request empties the money and stamps today's date. The GameWeb account is zeroed
		// too.
		Assert.Equal((0, Pages.Today()), (D.money, D.last_req_date));
		Assert.Equal((0, 0), (a.Money, a.Score));
		// With the score at 0, the conversion button is disabled as well.
		Assert.False(GUI.Controls[Button("تبدیل به پول") - 1].enabled);
	}

	[Fact]
	public void EditProfileChangesNameAndPassword()
	{
		var a = NewAccount();
		string renamed = "Renamed " + a.Name;
		SignIn(a);
		Tap("پروفایل", "ویرایش");
		// The edit page opens with the current name in its first field.
		Assert.Equal(a.Name, GUI.Controls[Play.Field(1) - 1].text);
		Fill(renamed);
		Tap("اعمال");
		Box(19, ok: true);
		// Fields two to four are the current password, the new one and the repeat; null keeps the
		// name field.
		Fill(null, "1234", "567890", "567890");
		TapSecond("اعمال");
		Box(20, ok: true);
		Tap("بازگشت");
		Assert.True(Play.Shows(renamed + "  "));
		Assert.Equal((renamed, "567890"), (a.Name, a.Pass));
	}

	[Fact]
	public void SettingsAreSavedEncryptedAndBackAfterARestart()
	{
		SignIn(NewAccount());
		// Prefs are stored under the MD5 of the setting's name, and the stored value differs from
		// the plain default 120.
		string aimKey = M.Md5Sum("aimnhb");
		Assert.True(PlayerPrefs.HasKey(aimKey) && PlayerPrefs.GetString(aimKey) != "120");
		Assert.Equal((120f, 1, 1, 1), (D.aim_sensivity, D.level_details_setting, D.quality_setting, D.resolution_setting));
		Tap("تنظیمات");
		// The list index +1 is the slider's control number; typing 200 sets the aim sensitivity.
		Play.Run("type " + (GUI.Controls.FindIndex(c => c.kind == "HorizontalSlider") + 1) + " 200");
		Tap("وصل");
		// The sound button pauses the listener and zeroes the volume, and the second button lifts
		// the pause.
		Assert.True(AudioListener.pause && AudioListener.volume == 0);
		Tap("قطع");
		Assert.False(AudioListener.pause);
		Tap("زیاد", "زیاد");  // level detail, then quality: medium
		TapSecond("متوسط");      // quality: low
		Tap("زیاد");          // resolution: medium
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Tap("بازگشت");
		Launch(keepPrefs: true);
		// After the restart the prefs give back sensitivity 200, level detail 2, quality 3 and
		// resolution 2.
		Assert.Equal((200f, 2, 3, 2), (D.aim_sensivity, D.level_details_setting, D.quality_setting, D.resolution_setting));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void BestPlayersFromTheLoginAndTheMainPage()
	{
		// A karma this high puts the account first in the best players list.
		var a = NewAccount(karma: 900000000);
		Launch();
		Tap("اعضای برتر");
		Assert.Equal(Menu.menu_items.best_users1, M.page);
		Assert.Equal((a.Name, 1, 900000000), (M.best_users[0].name, M.best_users[0].rank, M.best_users[0].karma));
		Assert.True(Play.Shows(a.Name) && Play.Shows("900000000"));
		Tap("بازگشت");
		Assert.Equal(Menu.menu_items.login, M.page);
		SignIn(a);
		Tap("اعضای برتر");
		// The list reached from the main page is a different page from the login one, and back
		// returns to the page it came from.
		Assert.Equal(Menu.menu_items.best_users2, M.page);
		Tap("بازگشت");
		Assert.Equal(Menu.menu_items.main, M.page);
	}

	[Fact]
	public void MainPagesAboutUsProductsHelpAndHelpAtLogin()
	{
		Launch();
		Tap("راهنما");
		// Help from the login page has its own page, apart from the signed-in help.
		Assert.Equal(Menu.menu_items.help_login, M.page);
		SignIn(NewAccount());
		Tap("راهنما");
		Assert.Equal(Menu.menu_items.help, M.page);
		// The right arrow advances the help to its second picture.
		TapPicture(M.right_button_normal);
		Assert.Contains(GUI.Controls, c => c.background == M.help_pics[1]);
		Tap("بازگشت", "درباره ما");
		Assert.Equal(Menu.menu_items.about_us, M.page);
		Tap("سایر محصولات");
		Assert.True(M.page == Menu.menu_items.works && Play.Shows("بازی مسابقه ای"));
		Assert.True(M.works.Count == 3 && M.works.All(w => w.pic.width == 625 && w.pic.height == 580));
		Tap("بازگشت", "بازگشت");
		Assert.Equal(Menu.menu_items.main, M.page);
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		SignIn(NewAccount());
		Tap("تبلیغات", "تبلیغات", "بازگشت");
		TapPicture(M.news[0].pic);
		Assert.Equal(Menu.menu_items.pic_news2, M.page);
		Tap("مشاهده", "بازگشت", "درباره ما", "سایر محصولات");
		TapPicture(M.works[0].pic);
		// The three links open in order: the adverts, the first news item and the first other
		// product.
		Assert.Equal(new[] { "http://www.teltavio.example/blackandwhite.php#advers", "http://www.studio.example/blackandwhite.php#news1",
			"http://www.studio.example/racing.php" }, Play.Log.Where(l => l.StartsWith("OpenURL: ")).Select(l => l.Substring(9)));
	}

	[Fact]
	public void EscapeAsksBeforeQuitting()
	{
		Launch();
		Play.Run("key Escape");
		Box(30);
		// "No" closes the box and keeps the menu running; the second Escape then quits through
		// "yes".
		Tap("نه");
		Assert.False(M.show_loading);
		Play.Run("key Escape");
		Box(30);
		Play.Run("click " + Button("آره"));
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ALaterVisitKeepsTheListsAndReportsTheDisconnect()
	{
		SignIn(NewAccount());
		var news = D.news[0].pic;
		// A direct reload of S0 with the disconnect flag set shows box 27. The news picture is the
		// same texture object, not downloaded again.
		D.disconnect = true;
		Application.LoadLevel("S0");
		Play.Run("wait 1");
		Box(27);
		Assert.Same(news, M.news[0].pic);
		Ok();
		// Still signed in, so OK leads to the main page.
		Assert.Equal(Menu.menu_items.main, M.page);
	}

	// ---- wrong inputs ----

	[Fact]
	public void SignInErrors()
	{
		var a = NewAccount();
		Launch();
		// Empty mail gives box 28, a short password 14, an unknown mail 11 and a wrong password
		// 12.
		foreach (var (mail, pass, box) in new[] { ("", "1234", 28), (a.Mail, "12", 14), ("nobody@example.com", "1234", 11), (a.Mail, "9999", 12) })
		{
			Fill(mail, pass);
			Tap("ورود");
			Box(box, ok: true);
		}
	}

	[Fact]
	public void RegisterErrors()
	{
		var taken = NewAccount();
		Launch();
		// Sending the empty form gives box 15.
		Tap("ثبت نام", "ارسال");
		Box(15, ok: true);
		// Null keeps a field's earlier text, so each row builds on the last. Short password 14,
		// bad mail 6, short mobile 4, taken mobile 7, taken mail 8, taken name 32.
		foreach (var (fields, box) in new[] {
			(new[] { "fresh@example.com", "09350000001", "Fresh", "12" }, 14),
			(new[] { "not-a-mail", null, null, "1234" }, 6),
			(new[] { "fresh@example.com", "12345" }, 4),
			(new[] { null, taken.Mobile }, 7),
			(new[] { taken.Mail, "09350000001" }, 8),
			(new[] { "fresh@example.com", null, taken.Name }, 32) })
		{
			Fill(fields);
			Tap("ارسال");
			Box(box, ok: true);
		}
		// A name the word filter rejects gets no box: the field is emptied, and a red alert shows
		// instead.
		Fill(null, null, "fucker");
		Tap("ارسال");
		Assert.True(M.alert_incorrectName && !M.show_loading);
		Assert.True(Play.Shows("<color=#ff0000>") && M.name == "");
		// None of the attempts stored the fresh account.
		Assert.DoesNotContain(Play.Web.Pages.Accounts, x => x.Mail == "fresh@example.com");
	}

	[Fact]
	public void PasswordReminderErrors()
	{
		Launch();
		Tap("رمزم یادم نیست");
		// A malformed mail gives box 6, and an unknown one gives 11.
		foreach (var (mail, box) in new[] { ("not-a-mail", 6), ("nobody@example.com", 11) })
		{
			Fill(mail);
			Tap("ارسال");
			Box(box, ok: true);
		}
	}

	[Fact]
	public void EditProfileErrors()
	{
		var other = NewAccount();
		var a = NewAccount();
		string name = a.Name;
		SignIn(a);
		Tap("پروفایل", "ویرایش");
		Fill(other.Name);
		Tap("اعمال");
		// A name already held by another account gives box 32.
		Box(32, ok: true);
		Fill("fucker");
		Tap("اعمال");
		Assert.True(M.alert_incorrectName && !M.show_loading && Play.Shows("<color=#ff0000>"));
		Tap("اعمال");                              // the emptied name
		Box(18, ok: true);
		// A wrong current password gives 12, a short new one 14, a mismatched repeat 16, and a new
		// one equal to the old 17.
		foreach (var (last, next, repeat, box) in new[] { ("9999", "5678", "5678", 12), ("1234", "22", "22", 14), ("1234", "5678", "8765", 16), ("1234", "1234", "1234", 17) })
		{
			Fill(null, last, next, repeat);
			TapSecond("اعمال");
			Box(box, ok: true);
		}
		// No attempt changed the account.
		Assert.Equal(("1234", name), (a.Pass, a.Name));
		// The password changed on another device: the site refuses the old one the page still holds.
		a.Pass = "4321";
		Fill(null, "1234", "5678", "5678");
		TapSecond("اعمال");
		// The old password is refused with box 18, and the site's newer password stays.
		Box(18, ok: true);
		Assert.Equal("4321", a.Pass);
	}

	[Fact]
	public void BestPlayersFailureBox()
	{
		Launch();
		int port = Play.Web.Port;
		// With the server stopped, the best players request fails into box 31, and the menu stays
		// on the login page.
		Play.Web.Stop();
		try
		{
			Tap("اعضای برتر");
			Box(31, ok: true);
			Assert.Equal(Menu.menu_items.login, M.page);
		}
		finally { Play.Web = WebServer.Start(port); }
	}
}
