using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Adverts in the map, map details, ambience, name tags, remote stance.</summary>
public class ExtrasTests
{
	static void Do(string command) { Play.Run(command); }
	static Menu_Details Details { get { return GameObject.Find("menu_details").GetComponent<Menu_Details>(); } }
	static Transform[] Spots { get { return GameObject.Find("ads_positions").GetComponent<ads_positions>().ads_pos; } }
	static Transform AdCamera { get { return GameObject.Find("cam_ads").transform; } }
	static void AssertAt(Transform spot) { Assert.Equal(spot.position, AdCamera.position); Assert.Equal(spot.eulerAngles, AdCamera.eulerAngles); }
	static int Tags(string name) { return GUI.Controls.Count(c => c.kind == "Label" && c.text == name); }

	[Fact]
	public void BillboardsShowTheMenusAdvertPictures()
	{
		Play.Enter("S2");
		var pics = Details.advers_pics;
		var boards = GameObject.Find("billboards").GetComponent<tablighat_pics>().lcds_detail;
		Assert.Equal(4, boards.Count);
		for (int i = 0; i < boards.Count; i++)
		{
			Assert.Same(pics[i].pic, boards[i].mat.mainTexture);
			Assert.Equal("http://www.gamestudio.example/Products/black_and_white/pics/adver" + (i + 1) + "_512x256.png", boards[i].mat.mainTexture.name);
			Assert.Equal(new[] { 512, 256 }, new[] { boards[i].mat.mainTexture.width, boards[i].mat.mainTexture.height });
		}
		Assert.Same(pics[0].pic, GameObject.Find("lcd").GetComponent<LCDs>().lcds_detail[0].mat.mainTexture);

		// Pictures still loading when the map starts are applied when they arrive.
		Play.Join(0);
		Do("wait 0.1");
		foreach (var a in Details.advers_pics) a.pic = new Texture2D(512, 256);
		Do("wait 0.1");
		Assert.Same(Details.advers_pics[3].pic, GameObject.Find("billboards").GetComponent<tablighat_pics>().lcds_detail[3].mat.mainTexture);
		Assert.Same(Details.advers_pics[0].pic, GameObject.Find("lcd").GetComponent<LCDs>().lcds_detail[0].mat.mainTexture);
	}

	[Fact]
	public void AdvertModeToursTheSpotsAndNextMovesOn()
	{
		var server = Play.Enter("S2");
		// Before a team is chosen the own camera is in advertisement mode at the first spot.
		Assert.Equal(Server.server_modes.advertisment, server.server_mode);
		AssertAt(Spots[0]);
		Do("wait 6");
		AssertAt(Spots[0]);
		Do("wait 1.5"); // 8 s at each spot (ads_times)
		AssertAt(Spots[1]);
		Do("button next");
		AssertAt(Spots[2]);
		Do("wait 7.5");
		AssertAt(Spots[2]);
		Do("button next");
		Do("button next");
		AssertAt(Spots[0]);
	}

	/// <summary>Joins black in S2 with a living teammate, which keeps the round going after the player's death, and
	/// lets reza's shot kill the player once the round has started.</summary>
	static Server Die(Action beforeTeam)
	{
		var server = Play.Enter("S2");
		MapScenes.Servers.Settings.ClientTeammates = 1;
		beforeTeam();
		Do("button menu");
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.x == 779));
		Do("wait 14");
		Assert.Equal(Server.server_modes.start, server.server_mode);
		GameObject.Find("reza").networkView.RPC("shoot_to_player", RPCMode.All, Vector3.zero, Vector3.zero, server.real_player.networkView.viewID, 100, 0);
		Do("wait 1");
		return server;
	}

	[Fact]
	public void DeathCameraLooksDownShowsTheKillerThenTours()
	{
		// A spot with no dwell time ends the tour before the team is chosen; the death starts it again.
		var server = Die(() => { Spots[0].parent.GetComponent<ads_positions>().ads_times[1] = 0; Do("wait 8.5"); });
		Assert.Equal(Server.server_modes.advertisment, server.server_mode);
		Assert.Equal(90f, AdCamera.eulerAngles.x, 1);
		Assert.True(server.next_btn.enable);
		Do("wait 9.5");
		Assert.True(AdCamera.GetComponent<SmoothFollow>().enabled);
		Assert.Equal(GameObject.Find("reza").GetComponent<server_link>().killer_pos, AdCamera.GetComponent<SmoothFollow>().target);
		Do("wait 5");
		AssertAt(Spots[2]);
		Do("button next");
		AssertAt(Spots[3]);
	}

	[Fact]
	public void TheTourGoesOnWhenTheKillerLeaves()
	{
		Die(() => { });
		Do("wait 10");
		Assert.True(AdCamera.GetComponent<SmoothFollow>().enabled);
		UnityEngine.Object.Destroy(GameObject.Find("reza"));
		Do("wait 0.1");
		AssertAt(Spots[1]);
		Assert.False(Play.Threw);
	}

	[Fact]
	public void TouchOnABillboardAsksToLeaveAndOpensItsAdvert()
	{
		Play.Enter("S2");
		// From the first spot billboard 1 is at the screen's middle, billboard 2 to its right.
		Do("touch 512 544");
		const string ask = "آیا تمایل به ترک بازی و دیدن تبلیغ مورد نظر را دارید؟";
		Assert.True(Play.Shows(ask));
		Play.Click("نه");
		Do("wait 0.1");
		Assert.False(Play.Shows(ask));
		Assert.False(Play.Threw); // no finger is on the screen now
		Do("touch 862 544");
		Play.Click("آره");
		Do("wait 2");
		Assert.Contains("OpenURL: http://www.advertiser2.example", Play.Log);
		Assert.Equal("S0", Application.loadedLevelName);
		Assert.Contains(GUI.Controls, c => c.kind == "Box" && c.rect.y == 45); // the menu's disconnect box
	}

	[Fact]
	public void LevelDetailSwitchesTiersByTheMenuSetting()
	{
		// Menu labels: 1 high, 2 normal, 3 low.
		foreach (var (setting, normal, high) in new[] { (1, true, true), (2, true, false), (3, false, false) })
		{
			Play.Enter("S1", setting);
			var detail = GameObject.Find("level_details").GetComponent<Level_Detail>();
			Assert.True(detail.Level_Details_Low.activeSelf);
			Assert.Equal(normal, detail.Level_Details_Normal.activeSelf);
			Assert.Equal(high, detail.Level_Details_High.activeSelf);
		}
	}

	[Fact]
	public void AmbiencePlaysExceptInS3()
	{
		foreach (var level in new[] { "S1", "S2", "S3" })
		{
			Play.Enter(level);
			Assert.Equal(level != "S3", GameObject.Find("ambience").GetComponent<AudioSource>().isPlaying);
		}
	}

	[Fact]
	public void NameTagsStandOverTheOtherPlayers()
	{
		var server = Play.Enter("S2");
		var reza = GameObject.Find("reza").transform;
		Assert.Equal(0, Tags("reza"));
		Do("button next");
		Do("button next");
		Do("button next");
		// From the last spot reza is in view: his name (shadowed) over him and his health bar, full.
		var camera = AdCamera.GetComponent<Camera>();
		var names = reza.GetComponentInChildren<GUI2D_Name>();
		var at = camera.WorldToScreenPoint(names.name_target.position);
		Assert.InRange(at.x, 1, 1023); // the menu's resolution setting left the screen at its size
		Assert.InRange(at.y, 1, 767);
		Assert.Equal(2, Tags("reza"));
		Assert.Contains(GUI.Controls, c => c.text == "reza" && c.rect.x == at.x - 150 && Math.Abs(c.rect.y - (Screen.height - at.y - 35)) < 0.01f);
		Assert.Contains(GUI.Controls, c => c.text == "" && c.rect.width == 50 && c.rect.height == 2);
		Assert.Equal(0, Tags("ali"));
		// The 3D tag over reza turns to the own player and grows with the distance.
		var tag = reza.GetComponentInChildren<soldier_name>().transform;
		float distance = Vector3.Distance(tag.position, server.real_player.position);
		Assert.Equal(distance * 0.008f / 10, tag.localScale.x, 4);
		Assert.Equal(0f, tag.eulerAngles.x, 1);
		Assert.Equal(0f, tag.eulerAngles.z, 1);
	}

	[Fact]
	public void RemoteCopyTakesStanceAndAnimationFromItsCube()
	{
		Play.Enter("S2");
		var net = GameObject.Find("reza").GetComponent<network_management>();
		var anim = net.third_person.GetComponent<Animation>();
		Assert.True(anim.IsPlaying("stay_ready"));
		// What the owner's cube sends: sitting (x scale 1.002), body pitched 20 degrees (y scale), a place and heading.
		net.cube_follower.localPosition = new Vector3(3, 0, 0);
		net.cube_follower.localRotation = Quaternion.Euler(0, 90, 0);
		net.cube_follower.localScale = new Vector3(1.002f, 1 + 20 / 100000f, 1);
		Do("wait 0.5");
		Assert.True(anim.IsPlaying("sit_walk"));
		Assert.InRange(net.Fps_Controller.localPosition.x, 0.5f, 2.5f);
		Assert.Equal(20f, net.kamar.localEulerAngles.x, 1);
		Do("wait 1.5");
		Assert.True(anim.IsPlaying("sit_stay"));
		Assert.Equal(new Vector3(3, 0, 0), net.Fps_Controller.localPosition);
		Assert.Equal(90f, net.Fps_Controller.localEulerAngles.y, 1);
		net.cube_follower.localPosition = new Vector3(-5, 0, 0);
		net.cube_follower.localScale = new Vector3(1.001f, 1, 1);
		Do("wait 0.5");
		Assert.True(anim.IsPlaying("run"));
		Assert.Equal(0f, net.kamar.localEulerAngles.x, 1);
	}
}
