/*
 * Handles the menu's web and master-server traffic. Account actions post forms and read XML
 * replies; these cover sign-in, login, password reminder, profile edits, score conversion and cash
 * requests. The account coroutines raise show_loading and show_progress and set message_box_num to
 * 1. Each then yields on a WWW download and turns the reply's code into another message_box_num,
 * or into a failure code if the download fails. The feed coroutines fill local lists and their
 * mirrors in script_menu_details; these cover masters, products, adverts, news, messages and best
 * users. Image downloads then run as chains, where each finished download starts the next index.
 * Host list requests point MasterServer and the NAT facilitator at a chosen master before asking
 * for hosts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;
using System.Net.Mail;

public partial class Menu : MonoBehaviour 
{
	void Gui_Button(int normal, int hover)
	{
	}
	
	/// <summary>
	/// Sets the advert picture as the background for every normal, hover and active state of the
	/// shared skin's button style, both on and off. A GUI.Button drawn afterwards therefore shows
	/// advers[num].pic with no change on hover or press. The change is made on GUI.skin itself, so
	/// it stays for later buttons until something resets those backgrounds. num must be a valid
	/// index into advers.
	/// </summary>
	void Gui_Advers(int num)
	{
		UnityEngine.GUI.skin.button.normal.background = advers[num].pic;
	  	UnityEngine.GUI.skin.button.onNormal.background = advers[num].pic;
	  	UnityEngine.GUI.skin.button.hover.background = advers[num].pic;
	  	UnityEngine.GUI.skin.button.onHover.background = advers[num].pic;	
		UnityEngine.GUI.skin.button.active.background = advers[num].pic;
		UnityEngine.GUI.skin.button.onActive.background = advers[num].pic;
	}
	
	
	
	//new database code relations ======================================
	
	private void RefreshHostList(string ip, int mas_port, int fac_port) 
	{
		// Shows the loading overlay with message box 1, refills the waiting counter from
		// count_wattingAmount and marks a master connection attempt. It then points both the
		// master server and the NAT facilitator at the same ip, each with its own port. The host
		// list is cleared and hostList set to null before RequestHostList, so results from an
		// earlier master are not read as this one's. The reply arrives asynchronously, which is
		// why isRefreshingHostList records the pending request.
		show_loading = true;
		show_progress = true;
		
		message_box_num = 1;
		
		count_watting = count_wattingAmount;
		
		master_connecting = true;


		MasterServer.ipAddress = ip;
		MasterServer.port = mas_port;
		
		Network.natFacilitatorIP = ip;
		Network.natFacilitatorPort = fac_port;
		
		server_num = 0;

		MasterServer.ClearHostList();
		hostList = null;
		isRefreshingHostList = true;	
		MasterServer.RequestHostList(typeName);
	}
//database start...####################################
	
	
	private void HostLists(string ip, int mas_port, int fac_port, string typename) 
	{
		// Does the same master and facilitator setup as RefreshHostList, but leaves the UI flags
		// alone and uses a caller-supplied type name. The pending request is recorded in
		// isHostLists at slot hostlist_num, so hostlist_num must already hold the intended index,
		// as masters_xml ensures by setting it to 0 first.
		MasterServer.ipAddress = ip;
		MasterServer.port = mas_port;
		
		Network.natFacilitatorIP = ip;
		Network.natFacilitatorPort = fac_port;
		
		server_num = 0;

		MasterServer.ClearHostList();
		hostList = null;
		isHostLists[hostlist_num] = true;		
		MasterServer.RequestHostList(typename);
	}
//importend!!!///////////////////////////sign in///////////////////////////
	IEnumerator signin_reg(string mail, string pass)
	{
		// Posts the mail, the password and the device's unique identifier as a sign-in form, then
		// reads the sign code of each Users/User node. Code 0 copies the returned profile into
		// script_menu_details, keeping the password the user typed. Codes 1, 2 and 7 choose other
		// message boxes, and any other code leaves message_box_num at 1. If several User nodes
		// come back, the last one decides.
		show_loading = true;
		show_progress = true;
		
		message_box_num = 1;
				
		string url = "http://www.gamestudio.example/Products/black_and_white/sign_in_v1_2.php";

		WWWForm post_data = new WWWForm ();
		post_data.AddField ("action", "nhb_signin");
		post_data.AddField ("mail", mail);
		post_data.AddField ("pass", pass);
		post_data.AddField ("dc", SystemInfo.deviceUniqueIdentifier);
				
		WWW download = new WWW (url,post_data);
		yield return download;
		
		// A transport failure only clears the progress display and shows message box 2; set_login
		// is not reached on this path.
		if (download.error != null)
		{
			
			show_progress = false;
			message_box_num = 2;//پیغام مبنی بر عدم ارتباط با سرور
					
		}
		else //اگه لود شده باشه و اروری داده نشه
		{
			
			show_progress = false;

			XmlDocument xmlDoc = new XmlDocument ();
			// With XmlResolver set to null, the parser does not fetch external resources such as
			// DTDs that the reply refers to.
			xmlDoc.XmlResolver = null;
			// LoadXml throws on text that is not well-formed XML. That ends the coroutine here,
			// with show_progress already false and message_box_num still 1.
			xmlDoc.LoadXml(download.text);
			
				XmlNodeList nodes = xmlDoc.SelectNodes ("Users/User");
				foreach (XmlNode node in nodes) {
					show_progress = false;
					if(node.SelectSingleNode("sign").InnerText == "0")
						{
							message_box_num = 10;//اگه پیغامی به عنوان لاگین موفقیت آمیز آمد که از صفحه ورود به بازی می تواند استفاده کند و به صفحه مغازه برود
							script_menu_details.name = node.SelectSingleNode("name").InnerText;
							script_menu_details.mail = node.SelectSingleNode("mail").InnerText;
							script_menu_details.mobile_number = node.SelectSingleNode("mobile").InnerText;
							script_menu_details.pass = pass;
							script_menu_details.login_date = node.SelectSingleNode("login_date").InnerText;
							// SelectSingleNode returns null for a missing element, and
							// Convert.ToInt32 throws a FormatException on non-numeric text. Every
							// child element must therefore be present and the counters numeric, or
							// the coroutine stops partway with only the earlier fields copied.
							script_menu_details.score = System.Convert.ToInt32(node.SelectSingleNode("score").InnerText);
							script_menu_details.total_score = System.Convert.ToInt32(node.SelectSingleNode("total_score").InnerText);
							script_menu_details.money = System.Convert.ToInt32(node.SelectSingleNode("money").InnerText);
							script_menu_details.kills = System.Convert.ToInt32(node.SelectSingleNode("kills").InnerText);
							script_menu_details.deaths = System.Convert.ToInt32(node.SelectSingleNode("deaths").InnerText);
							script_menu_details.last_req_date = node.SelectSingleNode("last_req_date").InnerText;
						}
					else if(node.SelectSingleNode("sign").InnerText == "1")	message_box_num = 11;	
					else if(node.SelectSingleNode("sign").InnerText == "2")	message_box_num = 12;	
					else if(node.SelectSingleNode("sign").InnerText == "7")	message_box_num = 33;	
				}
				// Runs once after the loop whatever the sign code was, including when no User node
				// matched.
				set_login();
		}
	//importend!!!///////////////////////////end sign in///////////////////////////
	}
	//importend!!!///////////////////////////login///////////////////////////


	IEnumerator login_req(string mail,string mobile,string name,string pass)
	{
		// Sends mail, mobile, name, password and device identifier as a login form. The login code
		// of each reply node maps to a message box: 0 to 9, 1 to 6, 2 to 7, 3 to 8, 4 to 2, 5 to
		// 4, 6 to 32 and 7 to 33. Unlike sign-in, nothing is copied into script_menu_details.
		show_loading = true;
		show_progress = true;

		message_box_num = 1;
				
		string url = "http://www.gamestudio.example/Products/black_and_white/login_v1_2.php";

		WWWForm post_data = new WWWForm ();
		post_data.AddField ("action", "nhb_login");
		post_data.AddField ("mail", mail);
		post_data.AddField ("mobile", mobile);
		post_data.AddField ("name", name);
		post_data.AddField ("pass", pass);
		post_data.AddField ("dc", SystemInfo.deviceUniqueIdentifier);
				
		WWW download = new WWW (url,post_data);
		yield return download;
		
		if (download.error != null)
		{
			
			show_progress = false;
			message_box_num = 2;//پیغام مبنی بر عدم ارتباط با سرور
					
		}
		else if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
			
			show_progress = false;
				
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
			
				XmlNodeList nodes = xmlDoc.SelectNodes ("Users/User");
				foreach (XmlNode node in nodes) {
					// Code 0 is tested in its own if, outside the chain below. Because the chain
					// compares against other values, a 0 still ends at message box 9.
					if(node.SelectSingleNode("login").InnerText == "0")	{
						message_box_num = 9;
					}
					
					if(node.SelectSingleNode("login").InnerText == "1")	{
						//اگه پیغامی به عنوان لاگین موفقیت آمیز آمد که از صفحه ورود به بازی می تواند استفاده کند و به صفحه مغازه برود
						message_box_num = 6;
					}
					else if(node.SelectSingleNode("login").InnerText == "2")	message_box_num = 7;
					else if(node.SelectSingleNode("login").InnerText == "3")	message_box_num = 8;
					else if(node.SelectSingleNode("login").InnerText == "4")	message_box_num = 2;
					else if(node.SelectSingleNode("login").InnerText == "5")	message_box_num = 4;
					else if(node.SelectSingleNode("login").InnerText == "6")	message_box_num = 32;
					else if(node.SelectSingleNode("login").InnerText == "7")	message_box_num = 33;					
				}
											
		}
	}	
////////jjj///////////////////////////end login///////////////////////////
////////jjj///////////////////////////req_pass///////////////////////////
	IEnumerator pass_reminder(string mail)
	{
		// Posts only the mail address. show_progress is cleared only inside a matched pass code
		// from 0 to 3, so a reply with no User node or with another code keeps the progress
		// display up at message box 1.
		show_loading = true;
		show_progress = true;
		
		message_box_num = 1;

		WWWForm post_data = new WWWForm ();
		post_data.AddField ("action", "pass_reminder");
		post_data.AddField ("mail", mail);
				
		string url = "http://www.gamestudio.example/Products/black_and_white/pass_reminder.php";
		WWW download = new WWW (url,post_data);
		yield return download;
		
		if (download.error != null)
		{
			show_progress = false;
			message_box_num = 2;//پیغام مبنی بر عدم ارتباط با سرور
		}
		else if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
			
				XmlNodeList nodes = xmlDoc.SelectNodes ("Users/User");
				foreach (XmlNode node in nodes) {
					if(node.SelectSingleNode("pass").InnerText == "0") {
						// Code 0 clears the menu's own mail field, not the mail parameter, before
						// showing message box 21.
						this.mail = string.Empty;
						message_box_num = 21; show_progress = false;
					}
					else if(node.SelectSingleNode("pass").InnerText == "1") {
						message_box_num = 6; show_progress = false;
					}
					else if(node.SelectSingleNode("pass").InnerText == "2") {
						message_box_num = 11; show_progress = false;
					}
					else if(node.SelectSingleNode("pass").InnerText == "3") {
						message_box_num = 18; show_progress = false;
					}
				}
		}	
	}
	
	
///jojo///////////////////////////edit_profile_name///////////////////////////
	IEnumerator editProfileName(string new_name)
	{
		// Renames the signed-in account, identified only by script_menu_details.mail. The local
		// name becomes new_name only on edit code 0; on codes 1 or 2 the displayed name stays as
		// it was. show_progress is cleared only inside a matched code.
		show_loading = true;
		show_progress = true;
		
		message_box_num = 1;
		
		WWWForm post_data = new WWWForm ();
		post_data.AddField ("action", "edit_name");
		post_data.AddField ("mail", script_menu_details.mail);
		post_data.AddField ("new_name", new_name);
				
		string url = "http://www.gamestudio.example/Products/black_and_white/edit_profile_data_v1_1.php";
		WWW download = new WWW (url,post_data);
		yield return download;
		
		if (download.error != null)
		{
			show_progress = false;
			message_box_num = 2;//پیغام مبنی بر عدم ارتباط با سرور
		}
		else if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
			
				XmlNodeList nodes = xmlDoc.SelectNodes ("Users/User");
				foreach (XmlNode node in nodes) {
					if(node.SelectSingleNode("edit").InnerText == "0")
						{
							script_menu_details.name = new_name;
							message_box_num = 19;
							show_progress = false;
						}
					else if(node.SelectSingleNode("edit").InnerText == "1")
						{
							message_box_num = 18;
							show_progress = false;
						}
					else if(node.SelectSingleNode("edit").InnerText == "2")
						{
							message_box_num = 32;
							show_progress = false;
						}
					}
		}	
	}
	
///jojo///////////////////////////edit_profile_pass///////////////////////////
		IEnumerator editProfilePass(string last_password, string new_password, string repeat_password)
		{
		// Sends the stored mail, the old password entered by the user and the new password. On
		// edit code 0 the new password goes into script_menu_details.pass, which changeToMoney and
		// cash_request later post as the account password. On any other code the stored password
		// is left unchanged.
		show_loading = true;
		show_progress = true;
		
		message_box_num = 1;

		WWWForm post_data = new WWWForm ();
		post_data.AddField ("action", "edit_pass");
		post_data.AddField ("mail", script_menu_details.mail);
		post_data.AddField ("pass", last_password);
		post_data.AddField ("new_pass", new_password);
				
		string url = "http://www.gamestudio.example/Products/black_and_white/edit_profile_data_v1_1.php";
		WWW download = new WWW (url,post_data);
		yield return download;
		
		if (download.error != null)
		{
			show_progress = false;
			message_box_num = 2;//پیغام مبنی بر عدم ارتباط با سرور
		}
		else if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
			
				XmlNodeList nodes = xmlDoc.SelectNodes ("Users/User");
				foreach (XmlNode node in nodes) {
					if(node.SelectSingleNode("edit").InnerText == "0")
						{
							script_menu_details.pass = new_password;
							message_box_num = 20;
							show_progress = false;
						}
					else if(node.SelectSingleNode("edit").InnerText == "1")
						{
							message_box_num = 18;
							show_progress = false;
						}
					}
		}	
	}
	
	
	
	
	
	
	
	
///qwe///////////////////////////change to cash///////////////////////////
	IEnumerator changeToMoney()
	{
		// Asks the server to convert the account's score into money, authenticating with the
		// stored mail and password. On change code 0 the conversion is mirrored locally: with
		// score 150 and money 40, money becomes 190 and score 0. Any other code shows message box
		// 18 and leaves both values untouched.
		show_loading = true;
		show_progress = true;
		
		message_box_num = 1;

		WWWForm post_data = new WWWForm ();
		post_data.AddField ("action", "change");
		post_data.AddField ("mail", script_menu_details.mail);
		post_data.AddField ("pass", script_menu_details.pass);
				
		string url = "http://www.gamestudio.example/Products/black_and_white/change_to_cash.php";
		WWW download = new WWW (url,post_data);
		yield return download;
		
		if (download.error != null)
		{
			show_progress = false;
			message_box_num = 2;//پیغام مبنی بر عدم ارتباط با سرور
		}
		else//اگه لود شده باشه و اروری داده نشه
		{
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
			
				XmlNodeList nodes = xmlDoc.SelectNodes ("Users/User");
				foreach (XmlNode node in nodes) {
					if(node.SelectSingleNode("change").InnerText == "0")
						{
							message_box_num = 23;
							show_progress = false;
							// Money is updated from the old score before score is zeroed; swapping
							// these two lines would add 0 instead.
							script_menu_details.money = script_menu_details.score + script_menu_details.money;
							script_menu_details.score = 0;
						}
					else
						{
							message_box_num = 18;
							show_progress = false;
						}
					}
		}
	}
	
	///////////////////////////از بانک درخواست برداشت خواهیم داشت///////////////////////////
	IEnumerator cash_request()
	{
		// Posts a cash request with the stored credentials. On cash code 0, money and score are
		// both reset to 0 locally and last_req_date takes the reply's date element. Every other
		// code shows message box 18.
		show_loading = true;
		show_progress = true;
		
		message_box_num = 1;

		WWWForm post_data = new WWWForm ();
		post_data.AddField ("action", "cash");
		post_data.AddField ("mail", script_menu_details.mail);
		post_data.AddField ("pass", script_menu_details.pass);
				
		string url = "http://www.gamestudio.example/Products/black_and_white/cash_request.php";
		WWW download = new WWW (url,post_data);
		yield return download;
		
		if (download.error != null)
		{
			show_progress = false;
			message_box_num = 2;//پیغام مبنی بر عدم ارتباط با سرور
		}
		else//اگه لود شده باشه و اروری داده نشه
		{

			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
			
				XmlNodeList nodes = xmlDoc.SelectNodes ("Users/User");
				foreach (XmlNode node in nodes) {
					if(node.SelectSingleNode("cash").InnerText == "0")
						{
							message_box_num = 24;
							show_progress = false;
							script_menu_details.money = 0;
							script_menu_details.score = 0;
							script_menu_details.last_req_date = node.SelectSingleNode("date").InnerText;
						}
					else
						{
							message_box_num = 18;
							show_progress = false;
						}
					}
		}
	}
///qwe///////////////////////////MassagesXml///////////////////////////




IEnumerator masters_xml()//این تابع از شبکه اطلاعات مربوط به مستر ها و پیغام ها و آپدیت ها را همینطور حداکثر کاربران دریافت می کند
{
		// Downloads a static XML feed instead of posting a form, and reads five optional sections
		// in turn: masters, activity, updates, total users and online users. A later section can
		// overwrite the message texts and message_box_num set by an earlier one. If both an
		// activity notice and an update notice fire, the update's box 26 is the one left set.
		show_loading = true;
		show_progress = true;
		message_box_num = 1;

		string url = "http://www.gamestudio.example/Products/black_and_white/masters_v25.xml";
		WWW download = new WWW (url);
		yield return download;
		
		if (download.error != null)
		{
			show_progress = false;
			message_box_num = 2;
		}
		// This is a separate if rather than an else, but the two conditions are exact opposites,
		// so only one block runs.
		if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
			
			//==============================================================================
			//						masters
			//==============================================================================
			
			XmlNodeList nodes = xmlDoc.SelectNodes ("masters/master");
			if(nodes.Count >= 1)
			{
				// i indexes both lists from 0 while entries are appended. The parsed values land
				// on the new entries only if masters_ip and script_menu_details.masters_ip are
				// empty before this loop. script_menu_details.new_master must add an entry for
				// each node so that the mirror index exists.
				int i = 0;
				foreach (XmlNode node in nodes) {
				
						masters_details new_master = new masters_details();
					masters_ip.Add(new_master);
					script_menu_details.new_master();			
						masters_ip [i].ip = node.SelectSingleNode ("ip").InnerText;
						masters_ip [i].mas_port = System.Convert.ToInt32(node.SelectSingleNode ("mas_port").InnerText);
						masters_ip [i].fac_port = System.Convert.ToInt32(node.SelectSingleNode ("fac_port").InnerText);
						
						script_menu_details.masters_ip [i].ip = node.SelectSingleNode ("ip").InnerText;
						script_menu_details.masters_ip [i].mas_port = System.Convert.ToInt32(node.SelectSingleNode ("mas_port").InnerText);
						script_menu_details.masters_ip [i].fac_port = System.Convert.ToInt32(node.SelectSingleNode ("fac_port").InnerText);
						
					i++;
				}
			}
			
			// The first master is used for the first host list request. hostlist_num is reset to
			// 0, so HostLists marks isHostLists[0] and asks for typeNamesArray[0].
			if(masters_ip.Count >= 1)
			{
				hostlist_num = 0;
				HostLists(masters_ip[0].ip,masters_ip[0].mas_port,masters_ip[0].fac_port, typeNamesArray[hostlist_num]);
			}
			
			 nodes = xmlDoc.SelectNodes ("masters/activity");
			
			if(nodes.Count >= 1)
			{
				foreach (XmlNode node in nodes) {
					// An activity node whose active value is 0 switches to message box 25. It
					// fills msg_line1, msg_line2 and btn_text from the node, each passed through
					// farsi.tabdilfarsi; any other value leaves the earlier message as it was.
					if(node.SelectSingleNode("active").InnerText == "0")
					{
						message_box_num = 25;
						msg_line1 = node.SelectSingleNode("line1").InnerText;
						msg_line2 = node.SelectSingleNode("line2").InnerText;
						btn_text = node.SelectSingleNode("button").InnerText;
						msg_line1 = farsi.tabdilfarsi(true,msg_line1);
						msg_line2 = farsi.tabdilfarsi(true,msg_line2);
						btn_text = farsi.tabdilfarsi(true,btn_text);
						show_loading = true;
					}
				}
			}
			
			 nodes = xmlDoc.SelectNodes ("masters/Updates");
			
			if(nodes.Count >= 1)
			{
				foreach (XmlNode node in nodes) {
					// An update node whose update value is 1 works like the activity case, but it
					// uses message box 26 and also stores the link in url_update.
					if(node.SelectSingleNode("update").InnerText == "1")
					{
						message_box_num = 26;
						msg_line1 = node.SelectSingleNode("line1").InnerText;
						msg_line2 = node.SelectSingleNode("line2").InnerText;
						btn_text = node.SelectSingleNode("button").InnerText;
						url_update = node.SelectSingleNode("link").InnerText;
						msg_line1 = farsi.tabdilfarsi(true,msg_line1);
						msg_line2 = farsi.tabdilfarsi(true,msg_line2);
						btn_text = farsi.tabdilfarsi(true,btn_text);
						show_loading = true;
					}
					

				}
			}
			
				nodes = xmlDoc.SelectNodes ("masters/total_users");
			
			if(nodes.Count >= 1)
			{
				foreach (XmlNode node in nodes) {
					
					// multiple_num is parsed as an integer into both the menu's and
					// script_menu_details' multiple_user. The total_users flag is set only on the
					// first master entry; with no masters parsed, the multiplier is still stored
					// but no flag is set.
					if(node.SelectSingleNode("active").InnerText == "1")
					{
						multiple_user = System.Convert.ToInt32(node.SelectSingleNode("multiple_num").InnerText);
						script_menu_details.multiple_user = System.Convert.ToInt32(node.SelectSingleNode("multiple_num").InnerText);
						
						if(masters_ip.Count >= 1)
						{
							masters_ip[0].total_users = true;
							script_menu_details.masters_ip[0].total_users = true;
						}
					}

				}
			}
			
			 nodes = xmlDoc.SelectNodes ("masters/total_online_users");
			
			if(nodes.Count >= 1)
			{
				foreach (XmlNode node in nodes) {
					
					// The same rule applies to online users: the multiplier goes into
					// multiple_online, and only the first master gets the online_users flag.
					if(node.SelectSingleNode("active").InnerText == "1")
					{
						multiple_online = System.Convert.ToInt32(node.SelectSingleNode("multiple_num").InnerText);
						script_menu_details.multiple_online = System.Convert.ToInt32(node.SelectSingleNode("multiple_num").InnerText);
						
						if(masters_ip.Count >= 1)
						{
							masters_ip[0].online_users = true;
							script_menu_details.masters_ip[0].online_users = true;
						}
					}

				}
			}
		}
	}
	
	
///900///////////////////////////products///////////////////////////
	IEnumerator get_xml () 
		{
		// Downloads the products feed. watting_work is cleared whether or not the download worked.
		// server_connection_work becomes true only after LoadXml parses the reply, so malformed
		// XML leaves it at its earlier value. Each product's name goes through farsi.tabdilfarsi
		// and is stored with its image and url in works and the mirror. The first image download
		// then starts a chain that loads the rest.
		string url = "http://www.gamestudio.example/Products/our_products_tablighat/products.xml";

		WWW download = new WWW (url);
		yield return download;
		
		if (download.error != null)
		{
			server_connection_work = false;
			watting_work = false;
		}
		if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
				watting_work = false;
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
				server_connection_work = true;
			
					XmlNodeList nodes = xmlDoc.SelectNodes ("products/product");
					
				if(nodes.Count >= 1)
				{
					// The indexing rule from the master list applies here: works and
					// script_menu_details.works must start empty for index i to reach the entries
					// just added.
					int i = 0;
					foreach (XmlNode node in nodes) {
						
						
							products_details new_product = new products_details();
						works.Add(new_product);
						script_menu_details.new_work();			
						works [i].name = farsi.tabdilfarsi(true,node.SelectSingleNode ("name").InnerText);
						works [i].image = node.SelectSingleNode ("image").InnerText;
						works [i].url = node.SelectSingleNode ("url").InnerText;
							
						script_menu_details.works [i].name = farsi.tabdilfarsi(true,node.SelectSingleNode ("name").InnerText);
						script_menu_details.works [i].image = node.SelectSingleNode ("image").InnerText;
						script_menu_details.works [i].url = node.SelectSingleNode ("url").InnerText;
							
						i++;
					}
					set_download(works[0].image,0);
				}
		}
	}
	
	
	/// <summary>
	/// Loads one product image and then passes the next index to set_download, so product images
	/// load one after another in list order. A failed download skips to the next index without
	/// storing a picture. After the last index nothing more starts.
	/// </summary>
	IEnumerator download_pics (string url, int num) //در این تابع محتویات تصاویر از آدرس مورد نظر در اینترنت دریافت می شوند
	{
		WWW download = new WWW (url);
		yield return download;
		if (download.error != null) 
		{
			num ++;
			if(num < works.Count)
			{	
				set_download (works [num].image,num);
			}
		} 
		else if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
			// The 1024 by 1024 DXT1 texture is only a starting allocation; LoadImageIntoTexture
			// replaces its size and contents with the decoded image. The same texture object is
			// stored in works and in the script_menu_details mirror.
			Texture2D pic = new Texture2D (1024, 1024, TextureFormat.DXT1, false);
			pic.Apply ();
			download.LoadImageIntoTexture (pic);	//تصاویر بدست آمده را در اایتم الیستی که در شبکه از آلیس های تعریف شده بود ذخیره می کنیم
			works [num].pic = pic;
			script_menu_details.works [num].pic = pic;
			
			num ++;
			if(num < works.Count)
			{
				set_download (works [num].image,num);
			}
		}
    }
	
	/// <summary>
	/// Callers pass works[num].image, which is also what the download uses. A value equal to the
	/// marker "check" starts nothing and ends the chain there: with images a, check and c, only a
	/// is requested.
	/// </summary>
	private void set_download(string url, int num)//این تابع برای پخش تصویر در کنترل قسمت محصولات استفاده می شود
	{
		if(url != "check")
			StartCoroutine (download_pics (works [num].image,num));
	}
///1000///////////////////////////functions_adver///////////////////////////
		IEnumerator adver_xml () 
		{
		// Downloads the advert list into script_menu_details.advers_pics only, then starts the
		// advert image chain at index 0. A failed download sets adver_complete right away, since
		// no image chain will run to set it later.
		string url = "http://www.gamestudio.example/Products/black_and_white/advers22.xml";

		WWW download = new WWW (url);
		yield return download;
		
		if (download.error != null)
		{
			server_connection_adver = false;
			watting_adver = false;
				adver_complete = true;
		}
		
		/////////////////////////////////        if there is no error
		else if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
		watting_adver = false;
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
				server_connection_adver = true;
			
				XmlNodeList nodes = xmlDoc.SelectNodes ("advers/adver");

				if(nodes.Count >= 1)
				{						
					int i = 0;
					// i indexes script_menu_details.advers_pics from 0, so that list must be empty
					// before this loop and new_adver must append an entry for each node.
					foreach (XmlNode node in nodes) {
							script_menu_details.new_adver();
							
							script_menu_details.advers_pics[i].name = node.SelectSingleNode ("name").InnerText;
							script_menu_details.advers_pics[i].image = node.SelectSingleNode ("image").InnerText;
							script_menu_details.advers_pics[i].url = node.SelectSingleNode ("url").InnerText;
							
						i++;
					}
					set_adver_download(0);
			}
		}
	}
///2000///////////////////////////functions_news///////////////////////////
		IEnumerator news_xml () 
		{
		// Downloads the news list into news and its mirror; the link element is kept only in the
		// mirror. A failed download changes nothing, leaving news as it was and starting no image
		// chain.
		string url = "http://www.gamestudio.example/Products/black_and_white/news_pics.xml";

		WWW download = new WWW (url);
		yield return download;
		
		if (download.error != null)
		{
		}
		
		/////////////////////////////////        if there is no error
		if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
			
				XmlNodeList nodes = xmlDoc.SelectNodes ("news/new");

				if(nodes.Count >= 1)
				{						
					int i = 0;
					foreach (XmlNode node in nodes) {
						
						news_details new_news = new news_details();
						news.Add(new_news);
						
						script_menu_details.new_news();
						
						news [i].name = node.SelectSingleNode ("name").InnerText;
						news [i].image = node.SelectSingleNode ("image").InnerText;
						
						script_menu_details.news [i].name = node.SelectSingleNode ("name").InnerText;
						script_menu_details.news [i].image = node.SelectSingleNode ("image").InnerText;
						script_menu_details.news [i].link = node.SelectSingleNode ("link").InnerText;
						
						i++;
					}
					set_news_download(0);
				}
		}
	}









///3000///////////////////////////functions_Messages///////////////////////////
		IEnumerator messages_xml () 
		{
		// Downloads the message list. Both lines of each message are converted by
		// farsi.tabdilfarsi and stored in messages and the script_menu_details mirror. No images
		// are attached, so no download chain follows.
		string url = "http://www.gamestudio.example/Products/black_and_white/messages.xml";

		WWW download = new WWW (url);
		yield return download;
		
		if (download.error != null)
		{
		}
		if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
			
				XmlNodeList nodes = xmlDoc.SelectNodes ("messages/message");
				if(nodes.Count >= 1)
				{
					
					int i = 0;
					foreach (XmlNode node in nodes) {
						
						messages_details new_message = new messages_details();
						messages.Add(new_message);
						script_menu_details.new_message();
						messages [i].line1 = farsi.tabdilfarsi(true,node.SelectSingleNode ("line1").InnerText);
						messages [i].line2 = farsi.tabdilfarsi(true,node.SelectSingleNode ("line2").InnerText);
						script_menu_details.messages [i].line1 = farsi.tabdilfarsi(true,node.SelectSingleNode ("line1").InnerText);
						script_menu_details.messages [i].line2 = farsi.tabdilfarsi(true,node.SelectSingleNode ("line2").InnerText);
						i++;
					}
				}
		}
	}










	/// <summary>
	/// Advert version of download_pics: each picture is stored only in
	/// script_menu_details.advers_pics. adver_complete is set once the index passes the last
	/// advert, whether the final download succeeded or failed. The next index goes through
	/// set_adver_download, so adverts with an empty image are skipped.
	/// </summary>
	IEnumerator advers_pics (string url, int num) //در این تابع محتویات تصاویر از آدرس مورد نظر در اینترنت دریافت می شوند
	{
		WWW download = new WWW (url);
		yield return download;
		if (download.error != null) 
		{
			
			num ++;
			if(num < script_menu_details.advers_pics.Count)
				{	
					set_adver_download (num);
					
				}
			else
				{
						adver_complete = true;
				}
		} 
		else if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
			Texture2D pic = new Texture2D (1024, 1024, TextureFormat.DXT1, false);
			pic.Apply ();
			download.LoadImageIntoTexture (pic);	//تصاویر بدست آمده را در اایتم الیستی که در شبکه از آلیس های تعریف شده بود ذخیره می کنیم
			script_menu_details.advers_pics [num].pic = pic;
			
			num ++;
			if(num < script_menu_details.advers_pics.Count)
			{
				set_adver_download (num);
			}
			else
			{
				adver_complete = true;
			}
		}
    }
	
	/// <summary>
	/// News version of download_pics: pictures go into news and its mirror, and the next index goes
	/// through set_news_download. Nothing signals when the chain ends.
	/// </summary>
	IEnumerator news_pics (string url, int num) //در این تابع محتویات تصاویر از آدرس مورد نظر در اینترنت دریافت می شوند
	{
		WWW download = new WWW (url);
		yield return download;
		if (download.error != null) 
		{
			num ++;
			if(num < news.Count)
			{	
				set_news_download (num);
			}
		} 
		else if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
			Texture2D pic = new Texture2D (1024, 1024, TextureFormat.DXT1, false);
			pic.Apply ();
			download.LoadImageIntoTexture (pic);	//تصاویر بدست آمده را در اایتم الیستی که در شبکه از آلیس های تعریف شده بود ذخیره می کنیم
			news [num].pic = pic;
			script_menu_details.news [num].pic = pic;
			
			num ++;
			if(num < news.Count)
			{
				set_news_download (num);
			}
		}
    }
	
	/// <summary>
	/// Starts the download for num if that advert has an image, otherwise searches forward for the
	/// next one that does. With images empty, empty and a.png, index 0 moves to 1, finds it empty,
	/// and the loop starting at 1 starts index 2. With all three empty, the loop reaches the last
	/// index and sets adver_complete. num must be a valid index; both callers only call with one
	/// inside the list.
	/// </summary>
	private void set_adver_download(int num)
	{
		if(script_menu_details.advers_pics[num].image != string.Empty )
		{
			StartCoroutine (advers_pics (script_menu_details.advers_pics[num].image,num));
		}
		else
		{
			num ++;
			if(num < script_menu_details.advers_pics.Count)//اگه تعداد تبلیغات بیشتر از یک نبود چرخشی در کار نباشه در ضمن انجام کار برای همه از صفر تا آخر تبلیغات کافی است
			{
				if(script_menu_details.advers_pics[num].image != string.Empty)
				{
			
					StartCoroutine (advers_pics (script_menu_details.advers_pics[num].image,num));
				}
		
				else
				{
					for(int a=num;a<script_menu_details.advers_pics.Count ;a++)
					{
						if(a < script_menu_details.advers_pics.Count)
						{
							if(script_menu_details.advers_pics[a].image != string.Empty)
							{
								StartCoroutine (advers_pics (script_menu_details.advers_pics[a].image,a));
								break;
						}
						}
						// This check comes after the image test, so it fires only when the last
						// advert is also empty. When a download starts, the break leaves the loop
						// before this line.
						if(a == script_menu_details.advers_pics.Count - 1) adver_complete = true;
					}
				}
			}
			else
			{
				adver_complete = true;
			}
			
		}
	}
	
		/// <summary>
		/// Uses the same forward search as set_adver_download, but for news images. If num and
		/// every later entry have empty images, nothing starts and the chain stops quietly.
		/// </summary>
		private void set_news_download(int num)
	{
		if(news[num].image != string.Empty )
		{
			StartCoroutine (news_pics (news[num].image,num));
		}
		else
		{
			num ++;
			if(num < news.Count)
			{
				if(news[num].image != string.Empty)
				{
			
					StartCoroutine (news_pics (news[num].image,num));
				}
		
				else
				{
					for(int a=num;a<news.Count ;a++)
					{
						if(news[a].image != string.Empty)
						{
							StartCoroutine (news_pics (news[a].image,a));
							break;
						}
					}
				}
		
			}
		}
	}
	
	//3700///////////////////////////functions_users///////////////////////////
		IEnumerator get_users() 
		{
				
					
					// Posts a total_users action and stores the reply's num, total_day_visit and
					// total_visit as strings, without parsing them. The last User node wins, and a
					// failed download keeps the earlier values.
					string url = "http://www.gamestudio.example/Products/black_and_white/count_users_v1_2.php";
		WWWForm post_data = new WWWForm ();
		post_data.AddField ("action", "total_users");
				
		WWW download = new WWW (url,post_data);
			
		yield return download;
			
		if (download.error != null) {
  		}
  		else if (download.error == null) //اگه لود شده باشه و اروری داده نشه
		{
				XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
					
					XmlNodeList nodes = xmlDoc.SelectNodes ("Users/User");
				foreach (XmlNode node in nodes) {
					total_users = node.SelectSingleNode ("num").InnerText;
					total_day_visit = node.SelectSingleNode ("total_day_visit").InnerText;
					total_visit = node.SelectSingleNode ("total_visit").InnerText;
				}
		}
    }
	//3900///////////////////////////functions_users_end///////////////////////////
	//4000///////////////////////////best_users///////////////////////////
		IEnumerator get_best_Users() 
		{
		// Clears best_users before the request, so the list is empty while waiting and after a
		// failure. On success each Best_Users/best_user node adds an entry with a name, a mail and
		// integer kill, death, rank and karma. The overlay then closes, best_users_load is set and
		// the page switches to best_users1. A failure shows message box 31 and stays on the
		// current page.
		message_box_num = 1;
		show_loading = true;
		show_progress = true;

		best_users.Clear ();
		string url = "http://www.gamestudio.example/Products/black_and_white/best_users.php";
		WWWForm post_data = new WWWForm ();
		post_data.AddField ("action", "top_user");
		post_data.AddField ("mail", script_menu_details.mail);

		WWW download = new WWW (url,post_data);

		yield return download;
			
		if (download.error != null) {
			message_box_num = 31;
			show_progress = false;
		}
		else
		{		
				XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
					
					XmlNodeList nodes = xmlDoc.SelectNodes ("Best_Users/best_user");
				int i = 0;
				foreach (XmlNode node in nodes) {
					best_users_class new_best = new best_users_class();
					best_users.Add(new_best);
					
					best_users [i].name = node.SelectSingleNode ("name").InnerText;
					best_users [i].mail = node.SelectSingleNode ("mail").InnerText;
					best_users [i].kill = System.Convert.ToInt32(node.SelectSingleNode ("kill").InnerText);
					best_users [i].death = System.Convert.ToInt32(node.SelectSingleNode ("death").InnerText);
					best_users [i].rank = System.Convert.ToInt32(node.SelectSingleNode ("rank").InnerText);
					best_users [i].karma = System.Convert.ToInt32(node.SelectSingleNode ("karma").InnerText);
					
					i++;
				}
				show_loading = false;
				show_progress = false;
				best_users_load = true;
				page = menu_items.best_users1;
		}
		// Stops coroutines started on this behaviour under the string name get_best_Users; this
		// run is already at its end.
		StopCoroutine ("get_best_Users");
	}
	
	/// <summary>
	/// Makes the same request and parsing as get_best_Users; the only difference is that success
	/// switches to menu_items.best_users2.
	/// </summary>
	IEnumerator get_best_Users2() 
		{
		message_box_num = 1;
		show_loading = true;
		show_progress = true;

		best_users.Clear ();
		string url = "http://www.gamestudio.example/Products/black_and_white/best_users.php";
		WWWForm post_data = new WWWForm ();
		post_data.AddField ("action", "top_user");
		post_data.AddField ("mail", script_menu_details.mail);

		WWW download = new WWW (url,post_data);

		yield return download;
			
		if (download.error != null) {
			message_box_num = 31;
			show_progress = false;
		}
		else
		{		
				XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(download.text);
					
					XmlNodeList nodes = xmlDoc.SelectNodes ("Best_Users/best_user");
				int i = 0;
				foreach (XmlNode node in nodes) {
					best_users_class new_best = new best_users_class();
					best_users.Add(new_best);
					
					best_users [i].name = node.SelectSingleNode ("name").InnerText;
					best_users [i].mail = node.SelectSingleNode ("mail").InnerText;
					best_users [i].kill = System.Convert.ToInt32(node.SelectSingleNode ("kill").InnerText);
					best_users [i].death = System.Convert.ToInt32(node.SelectSingleNode ("death").InnerText);
					best_users [i].rank = System.Convert.ToInt32(node.SelectSingleNode ("rank").InnerText);
					best_users [i].karma = System.Convert.ToInt32(node.SelectSingleNode ("karma").InnerText);
					
					i++;
				}
				show_loading = false;
				show_progress = false;
				best_users_load = true;
				page = menu_items.best_users2;
		}
		StopCoroutine ("get_best_Users2");
	}
	//4000///////////////////////////best_users_end///////////////////////////


	IEnumerator dellay_news ()
	{
		// Counts news_dellay down by frame time, then moves new_num to the next news item and
		// wraps to 0 at the end. With three items, 2 becomes 3 and wraps to 0; with news empty,
		// any value wraps to 0. It then refills the delay and starts a fresh copy of itself, so
		// the rotation keeps repeating until stopped.
		while( news_dellay > 0f )
		{
			news_dellay -= Time.deltaTime;
			yield return null;
		}
		new_num++;
		if(new_num >= news.Count)
		{
			new_num = 0;
		}
			// The delay is reset before the new copy starts. Otherwise the next copy would see
			// news_dellay at or below zero and advance new_num on its first frame.
			news_dellay = news_dellay_amount;
			StartCoroutine (dellay_news ());
	}
}
