/*
 * Draws the whole game menu each GUI pass with Unity's immediate-mode GUI, on a virtual X by Y
 * canvas that is scaled to the real screen. Every pass restyles the shared GUI.skin, because the
 * skin is global and changes persist from one pass to the next. When show_loading is false it
 * draws the page selected by page; when it is true it draws a modal message box selected by
 * message_box_num instead, so the page underneath cannot be clicked. Buttons work only by changing
 * state such as page, the login sub-view flags signin, stepOneLogin and pass_remind, or settings
 * values, or by starting coroutines such as login_req, signin_reg, RefreshHostList and LoadALevel.
 * Those coroutines and the validation branches feed back into this method mainly by setting
 * show_loading and message_box_num.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Xml.Serialization;


public partial class Menu : MonoBehaviour
{

	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event such as layout, repaint and
	/// input, and GUI.Button returns true only during the input event of a click. Every value set
	/// here must therefore be rebuilt on each call, and every action is taken inside the if of the
	/// control that triggers it.
	/// </summary>
	void OnGUI()
	{    
		// Scales all Rects from the X by Y design space to the screen. For example, with X = 1024
		// and Screen.width = 2048 the horizontal factor is 2, so a Rect at x = 100 lands on pixel
		// 200. The 1f * makes the division floating-point, so a screen that is not an exact
		// multiple of X still gets its exact factor.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f * Screen.width / X, 1f * Screen.height / Y, 1f));
		// Base fonts and sizes are reset at the start of every pass. Pages raise sizes such as
		// font_size + 10 for their own controls, and without this reset those sizes would carry
		// over into the next page drawn.
		GUI.skin.label.font = font;
		GUI.skin.label.fontSize = font_size;
		GUI.skin.button.font = font;
		GUI.skin.button.fontSize = font_size;
		GUI.skin.box.font = font;
		GUI.skin.box.fontSize = font_size;	
		GUI.skin.textField.font = font;
		// The label text colour is reset each pass because several pages switch it between black
		// and white to draw shadowed text.
		GUI.skin.label.normal.textColor = text_color2;
		// All three text field states share one texture and a gray text colour, so a field looks
		// the same whether it is idle, hovered or focused.
		GUI.skin.textField.normal.background = textField_normal;
		GUI.skin.textField.hover.background = textField_normal;
		GUI.skin.textField.active.background = textField_normal;
		GUI.skin.textField.normal.textColor = text_color_gray;
		GUI.skin.textField.hover.textColor = text_color_gray;
		GUI.skin.textField.active.textColor = text_color_gray;
		
		

		// Default menu button look: hover and active share the hover texture, so a pressed button
		// looks the same as a hovered one. Many blocks below replace these textures with pictures
		// and then reassign this same set afterwards.
		GUI.skin.button.normal.background = menu_button_normal;
		GUI.skin.button.hover.background = menu_button_hover;
		GUI.skin.button.active.background = menu_button_hover;

		// The on* states are used by toggled controls; giving them the hover texture keeps any
		// toggled-on control looking highlighted.
		GUI.skin.button.onNormal.background = menu_button_hover;
		GUI.skin.button.onHover.background = menu_button_hover;
		GUI.skin.button.onActive.background = menu_button_hover;

		// Color32 takes bytes, so an alpha of 200 out of 255 gives text at about 78 percent
		// opacity. Hover states use near-black text (10,10,10) in place of white.
		GUI.skin.button.normal.textColor = new Color32(255, 255, 255, 200);
		GUI.skin.button.hover.textColor = new Color32(10, 10, 10, 200);
		GUI.skin.button.active.textColor = new Color32(255, 255, 255, 200);
		
		GUI.skin.button.onNormal.textColor = new Color32(255, 255, 255, 200);
		GUI.skin.button.onHover.textColor = new Color32(10, 10, 10, 200);
		GUI.skin.button.onActive.textColor = new Color32(255, 255, 255, 200);
		
		// show_loading switches the whole screen between the current page and the message overlay
		// in the else branch. Setting it together with message_box_num is how validation code and
		// coroutines raise a message.
		if(!show_loading)
		{ 
			// Each case draws a full-screen background first and its controls afterwards, because
			// IMGUI draws in call order and later controls appear on top.
			switch(page)
			{
			case menu_items.login:
				// These login alignments and sizes are undone at the end of the case, after the
				// sub-views, so they do not leak into other pages on later passes.
				GUI.skin.label.alignment = TextAnchor.UpperRight;
				GUI.skin.label.fontSize = font_size + 4;
				GUI.skin.textField.alignment = TextAnchor.MiddleLeft;
				GUI.skin.textField.fontSize = font_size + 4;

				// Background idiom used on every page: give the label style a texture, draw an
				// empty label over the whole X by Y canvas, then clear the background so ordinary
				// text labels drawn later have none.
				GUI.skin.label.normal.background = bg_login;
				GUI.Label(new Rect(0,0,X,Y),"");							
				GUI.skin.label.normal.background = null;

				// The login page has three sub-views. signin is tested on its own, while
				// stepOneLogin and pass_remind form an if/else-if pair below, so the buttons keep
				// the flags so that normally only one is true.
				if(signin)
				{
					
					// Button textures are reassigned here because the login case itself has not
					// set them since the top of OnGUI, and these assignments keep the sign-in
					// buttons on the menu look.
					GUI.skin.button.normal.background = menu_button_normal;
					GUI.skin.button.hover.background = menu_button_hover;
					GUI.skin.button.active.background = menu_button_hover;

					GUI.skin.button.onNormal.background = menu_button_hover;
					GUI.skin.button.onHover.background = menu_button_hover;
					GUI.skin.button.onActive.background = menu_button_hover;

					GUI.skin.label.normal.background = null;
					GUI.skin.label.alignment = TextAnchor.UpperRight;
					
					// font2 applies only to the mail field; the font is switched back before the
					// password field so the other controls keep the main font.
					GUI.skin.textField.font = font2;
					

					// The label starts at x = -45 with width 400 and right alignment, so its text
					// ends at 355, the same right edge as the 300-wide field at x = 55 (55 + 300 =
					// 355).
					GUI.Label(new Rect(-45,Y/2 - 210,400,50),login_words[4]);
					mail_sign = GUI.TextField(new Rect(55,Y/2 - 170,300,50),mail_sign);
					
					
					
					GUI.skin.textField.font = font;
					
					GUI.Label(new Rect(-45,Y/2 - 100,400,50),login_words[5]);
					// The field accepts at most 6 characters, and rgx_number.Replace then removes
					// whatever its pattern matches on every pass, so rejected characters disappear
					// as soon as they are typed.
					pass_sign = GUI.TextField(new Rect(55,Y/2 - 60,300,50),pass_sign,6);
					pass_sign = rgx_number.Replace(pass_sign,"");

					// The larger font applies to the four stacked action buttons, which sit 70
					// units apart (Y/2 + 10, 80, 150, 220).
					GUI.skin.button.fontSize = font_size + 10;
					if(GUI.Button(new Rect(60,Y/2 + 10,290,50),menu_buttons[8]))
					{
						btn_sound.Play();
						// The password must be between 4 and 6 characters, the upper bound coming
						// from the field limit, and the mail must be non-empty. Empty mail is
						// tested first, so with both fields empty the message shown is 28, not 14.
						if(pass_sign.Length >= 4 && mail_sign != string.Empty)
						{
							// signin_reg receives copies of the current strings; its outcome is
							// reported through the message overlay rather than here.
							StartCoroutine(signin_reg(mail_sign,pass_sign));
						}
						else
						{
							if(mail_sign == string.Empty)
							{
								// Setting show_loading makes the next pass draw the overlay
								// instead of this page, and message_box_num 28 picks the
								// empty-mail box.
								show_loading = true;
								message_box_num = 28;
							}
							else if(pass_sign.Length < 4)
							{
								show_loading = true;
								message_box_num = 14;
							}
							
							
						}
					}
					
					if(GUI.Button(new Rect(60,Y/2 + 80,290,50),menu_buttons[9]))
					{
						btn_sound.Play();
						// Switches to the password reminder sub-view; signin is cleared so the
						// sign-in form stops drawing from the next pass.
						signin = false;
						pass_remind = true;
					}

					if(GUI.Button(new Rect(60,Y/2 + 150,290,50),menu_buttons[10]))
					{
						btn_sound.Play();
						// Opens the registration sub-view; the back button there restores signin.
						stepOneLogin = true;
						signin = false;
					}
				
					if(GUI.Button(new Rect(60,Y/2 + 220,290,50),menu_buttons[5]))
					{
						btn_sound.Play();
						// Leaves the login case for the help pages; their back button returns to
						// login.
						page = menu_items.help_login;
					}
					
					if(GUI.Button(new Rect(X - 240,240,220,50),menu_buttons[32]))
					{
						btn_sound.Play();
						// The coroutine is started by its string name; only coroutines started
						// this way can be stopped by name with StopCoroutine.
						StartCoroutine("get_best_Users");
					}

					GUI.skin.label.alignment = TextAnchor.UpperLeft;
					// Statistics numbers are left-aligned from X - 320, while their captions
					// further down are right-aligned to end at X - 20.
					GUI.skin.label.fontSize = font_size + 6;

					// Each count is multiplied only when there is a multiplier, or when the first
					// master's flag asks for it. For example, total_users "120" with multiple_user
					// 3 shows 360, and with a multiplier of 0 the flag shows 120 as it is. The
					// inner masters_ip[0] is reached only when multiple_user is 0, and then the
					// outer test has already proved the list has an entry.
					if(multiple_user != 0 || masters_ip.Count >=1)
					{
						if(multiple_user != 0 || masters_ip[0].total_users)
						{
							// "-" is treated as a placeholder and shown as it is; any other value
							// is parsed and multiplied.
							if(total_users != "-")
							{
								// total_users must hold integer text whenever it is not "-":
								// Convert.ToInt32 throws a FormatException on other text and
								// returns 0 for null. With multiple_user 0 the factor is 1, so
								// "120" stays 120.
								int temp_total_users = Convert.ToInt32(total_users) * (multiple_user != 0 ? multiple_user : 1);
								GUI.Label(new Rect(X - 320,Y - 280,500,50),temp_total_users.ToString());
							}
							else
							{
								GUI.Label(new Rect(X - 320,Y - 280,500,50),total_users);
							}
						}
						else
						{
							GUI.Label(new Rect(X - 320,Y - 280,500,50),total_users);
						}
					}
					else
					{
						GUI.Label(new Rect(X - 320,Y - 280,500,50),total_users);
					}

					
					// Same three-way choice as the user count, using multiple_online and the first
					// master's online_users flag. For example, total_online_users "15" with
					// multiple_online 4 shows 60; with multiple_online 0 and the flag set it shows
					// 15.
					if(multiple_online != 0 || masters_ip.Count >=1)
					{
						if(multiple_online != 0 || masters_ip[0].online_users)
						{
							if(total_online_users != "-")
							{
								int temp_total_online_users = Convert.ToInt32(total_online_users) * (multiple_online != 0 ? multiple_online : 1);
								GUI.Label(new Rect(X - 320,Y - 220,500,50),temp_total_online_users.ToString());
							}
							else
							{
								GUI.Label(new Rect(X - 320,Y - 220,500,50),total_online_users);
							}
						}
						else
						{
							GUI.Label(new Rect(X - 320,Y - 220,500,50),total_online_users);
						}
					}
					else
					{
						GUI.Label(new Rect(X - 320,Y - 220,500,50),total_online_users);
					}

					// Daily and total visit counts are shown as received, with no multiplier.
					GUI.Label(new Rect(X - 320,Y - 160,500,50),total_day_visit);
					GUI.Label(new Rect(X - 320,Y - 100,500,50),total_visit);
					

					GUI.skin.label.alignment = TextAnchor.UpperRight;

					// Captions use right alignment inside X - 220 .. X - 20, on the same rows (Y -
					// 280, - 220, - 160, - 100) as the numbers drawn above.
					GUI.Label(new Rect(X - 220,Y - 280,200,50),server_words[4]);
					GUI.Label(new Rect(X - 220,Y - 220,200,50),persian_words[0]);
					GUI.Label(new Rect(X - 220,Y - 160,200,50),server_words[5]);
					GUI.Label(new Rect(X - 220,Y - 100,200,50),server_words[6]);
					

					GUI.skin.label.normal.background = null;
					// News thumbnail: when there is news and the current item's picture has
					// loaded, it is drawn as a clickable button; otherwise def_pic is drawn as a
					// plain label. new_num must be a valid index into news whenever news has
					// entries.
					if(news.Count != 0)
					{
						if(news[new_num].pic != null)
						{
							// All six button states get the same picture so the thumbnail does not
							// change on hover or press.
							GUI.skin.button.normal.background = news[new_num].pic;
							GUI.skin.button.hover.background = news[new_num].pic;
							GUI.skin.button.active.background = news[new_num].pic;
							
							GUI.skin.button.onNormal.background = news[new_num].pic;
							GUI.skin.button.onHover.background = news[new_num].pic;
							GUI.skin.button.onActive.background = news[new_num].pic;
							
							if(GUI.Button(new Rect(X - 240,20,220,200),""))
							{
								btn_sound.Play();
								// The index is copied into news_pic_num, so the picture page reads
								// a fixed index instead of new_num.
								news_pic_num = new_num;
								// pic_news1 is the variant whose back button returns to login;
								// main and start use pic_news2 and pic_news3 so each picture page
								// returns to where it was opened.
								page = menu_items.pic_news1;
							}
						}
						else
						{
							GUI.skin.label.normal.background = def_pic;
							GUI.Label(new Rect(X - 240,20,220,200),"");
						}
					}
					else
					{
						GUI.skin.label.normal.background = def_pic;
						GUI.Label(new Rect(X - 240,20,220,200),"");
					}

					
					
					// Restores the menu button textures after the news block; otherwise the
					// following buttons, and the sub-view drawn next, would be painted with the
					// news picture.
					GUI.skin.button.normal.background = menu_button_normal;
					GUI.skin.button.hover.background = menu_button_hover;
					GUI.skin.button.active.background = menu_button_hover;
					
					GUI.skin.button.onNormal.background = menu_button_hover;
					GUI.skin.button.onHover.background = menu_button_hover;
					GUI.skin.button.onActive.background = menu_button_hover;
					GUI.skin.label.normal.background = null;
					GUI.skin.label.font = font;
					GUI.skin.label.fontSize = font_size;
					GUI.skin.label.alignment = TextAnchor.MiddleRight;
					// Footer text at the bottom right, drawn with the base font and size restored
					// just above.
					GUI.Label(new Rect(X - 220,Y - 50,200,50),menu_buttons[34]);
					// Centre alignment is left in place here and overridden by the reset at the
					// end of the login case.
					GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				}



				// Registration form: mail (up to 100 characters), mobile number (up to 20,
				// filtered by rgx_number), name (up to 25, filtered by rgx_En) and a 4 to 6
				// character password filtered by rgx_number.
				if(stepOneLogin)
				{
					GUI.skin.label.fontSize = font_size + 2;
					

					GUI.Label(new Rect(-45,Y/2 - 210,400,50),login_words[0]);
					mail = GUI.TextField(new Rect(55,Y/2 - 170,300,50),mail,100);
					GUI.Label(new Rect(55,Y/2 - 100,300,50)," : " + login_words[1]);
					mobile_number = GUI.TextField(new Rect(55,Y/2 - 60,300,50),mobile_number,20);
				    mobile_number = rgx_number.Replace(mobile_number,"");

					// After a name is rejected, alert_incorrectName adds login_words[6] in red
					// rich-text markup in front of the name caption; the wider rect at x = -45
					// keeps the right edge at 355 for the longer text.
					if(!alert_incorrectName)
					{
						GUI.Label(new Rect(55,Y/2 + 10,300,50)," : " + login_words[2]);
					}
					else
					{
						GUI.Label(new Rect(-45,Y/2 + 10,400,50),"<color=#ff0000>"+login_words[6]+"</color> : " + login_words[2]);
					}

					name = GUI.TextField(new Rect(55,Y/2 + 50,300,50),name,25);
					// rgx_En strips whatever its pattern matches from the name on every pass, as
					// the other filters do.
					name = rgx_En.Replace(name,"");
					GUI.Label(new Rect(-45,Y/2 + 120,400,50),login_words[3]);
					pass = GUI.TextField(new Rect(55,Y/2 + 160,300,50),pass,6);
					pass = rgx_number.Replace(pass,"");

					GUI.skin.button.fontSize = font_size + 10;
					if(GUI.Button(new Rect(60,Y/2 + 230,290,50),menu_buttons[23]))
					{
						btn_sound.Play();
						// Any empty field shows message 15; only after all are filled does the
						// length check run, so "12" as the only short entry shows 14.
						if(mail == string.Empty || mobile_number == string.Empty || mobile_number == string.Empty || name == string.Empty || pass == string.Empty)
						{
							show_loading = true;
							message_box_num = 15;
						}

						else if(pass.Length < 4)
						{
							show_loading = true;
							message_box_num = 14;
						}
						else
						{
							// Name check: script_filter.checkText returns a string, and the name
							// passes only if that result contains the lower-cased name. IndexOf is
							// case-sensitive, so for a name such as "Sam" the result must contain
							// "sam"; if the filter changes any part of it, IndexOf returns -1 and
							// the name is rejected.
							string lower_name = name.ToLower();
							string filtered_name = script_filter.checkText(name);
							if(filtered_name.IndexOf(lower_name) != -1)
							{
								// The alert is cleared only on a name that passes; login_req then
								// handles the server side and reports through the overlay.
								StartCoroutine(login_req(mail,mobile_number,name,pass));
								alert_incorrectName = false;
							}
							else
							{
								// A rejected name is wiped and the red prefix turned on; the other
								// fields keep their values.
								name = string.Empty;
								alert_incorrectName = true;
							}
						}
					}
					
					GUI.skin.button.fontSize = font_size;
					// Back clears the whole registration form and the name alert, so reopening the
					// form starts empty, and returns to the sign-in view.
					if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
					{
						btn_sound.Play();
						mail = string.Empty;
						mobile_number = string.Empty;
						name = string.Empty;
						pass = string.Empty;
						stepOneLogin = false;
						signin = true;
						alert_incorrectName = false;
					}		

					
					// Same thumbnail logic as the sign-in view, so the news picture stays visible
					// while registering.
					if(news.Count != 0)
					{
						if(news[new_num].pic != null)
						{
							GUI.skin.button.normal.background = news[new_num].pic;
							GUI.skin.button.hover.background = news[new_num].pic;
							GUI.skin.button.active.background = news[new_num].pic;
							
							GUI.skin.button.onNormal.background = news[new_num].pic;
							GUI.skin.button.onHover.background = news[new_num].pic;
							GUI.skin.button.onActive.background = news[new_num].pic;
							
							if(GUI.Button(new Rect(X - 240,20,220,200),""))
							{
								btn_sound.Play();
								news_pic_num = new_num;
								page = menu_items.pic_news1;
							}
						}
						else
						{
							GUI.skin.label.normal.background = def_pic;
							GUI.Label(new Rect(X - 240,20,220,200),"");
						}
					}
					else
					{
						GUI.skin.label.normal.background = def_pic;
						GUI.Label(new Rect(X - 240,20,220,200),"");
					}
					
					
					
					// Menu textures restored after the news thumbnail, as in the sign-in view.
					GUI.skin.button.normal.background = menu_button_normal;
					GUI.skin.button.hover.background = menu_button_hover;
					GUI.skin.button.active.background = menu_button_hover;
					
					GUI.skin.button.onNormal.background = menu_button_hover;
					GUI.skin.button.onHover.background = menu_button_hover;
					GUI.skin.button.onActive.background = menu_button_hover;
					GUI.skin.label.normal.background = null;
					GUI.skin.label.font = font;
					GUI.skin.label.fontSize = font_size;
					GUI.skin.label.alignment = TextAnchor.MiddleRight;
					GUI.Label(new Rect(X - 220,Y - 50,200,50),menu_buttons[34]);
					GUI.skin.label.alignment = TextAnchor.MiddleCenter;
					
				}


				else if(pass_remind)
				{
					GUI.skin.label.fontSize = font_size + 2;
					GUI.Label(new Rect(-45,Y/2 - 210,400,50),login_words[4]);
					mail = GUI.TextField(new Rect(55,Y/2 - 170,300,50),mail,100);
					
					GUI.skin.button.fontSize = font_size + 10;
					if(GUI.Button(new Rect(60,Y/2 - 100,290,50),menu_buttons[23]))
					{
						btn_sound.Play();
						StartCoroutine(pass_reminder(mail));
						
					}
					
					GUI.skin.button.fontSize = font_size;
					// Back clears the mail and returns to sign-in; message 21 also returns to
					// sign-in after a successful send.
					if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
					{
						btn_sound.Play();
						mail = string.Empty;
						signin = true;
						pass_remind = false;
					}		


					// Same thumbnail block again, so every login sub-view shows the news picture
					// in the top right.
					if(news.Count != 0)
					{
						if(news[new_num].pic != null)
						{
							GUI.skin.button.normal.background = news[new_num].pic;
							GUI.skin.button.hover.background = news[new_num].pic;
							GUI.skin.button.active.background = news[new_num].pic;
							
							GUI.skin.button.onNormal.background = news[new_num].pic;
							GUI.skin.button.onHover.background = news[new_num].pic;
							GUI.skin.button.onActive.background = news[new_num].pic;
							
							if(GUI.Button(new Rect(X - 240,20,220,200),""))
							{
								btn_sound.Play();
								news_pic_num = new_num;
								page = menu_items.pic_news1;
							}
						}
						else
						{
							GUI.skin.label.normal.background = def_pic;
							GUI.Label(new Rect(X - 240,20,220,200),"");
						}
					}
					else
					{
						GUI.skin.label.normal.background = def_pic;
						GUI.Label(new Rect(X - 240,20,220,200),"");
					}
					
					
					
					GUI.skin.button.normal.background = menu_button_normal;
					GUI.skin.button.hover.background = menu_button_hover;
					GUI.skin.button.active.background = menu_button_hover;
					
					GUI.skin.button.onNormal.background = menu_button_hover;
					GUI.skin.button.onHover.background = menu_button_hover;
					GUI.skin.button.onActive.background = menu_button_hover;
					GUI.skin.label.normal.background = null;
					GUI.skin.label.font = font;
					GUI.skin.label.fontSize = font_size;
					GUI.skin.label.alignment = TextAnchor.MiddleRight;
					GUI.Label(new Rect(X - 220,Y - 50,200,50),menu_buttons[34]);
					GUI.skin.label.alignment = TextAnchor.MiddleCenter;
					
				}
				// Resets alignment and sizes raised at the start of this case, so pages drawn on
				// later passes start from upper-left text at the base size.
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
				GUI.skin.label.fontSize = font_size;
				GUI.skin.textField.alignment = TextAnchor.UpperLeft;
				GUI.skin.textField.fontSize = font_size;			
				break;
			// Main page: thumbnail first, then seven menu buttons, then the same statistics block
			// as the login page.
			case menu_items.main:
			
				GUI.skin.label.normal.background = main_pic;
				GUI.Label(new Rect(0,0,X,Y),"");
				if(news.Count != 0)
				{
					if(news[new_num].pic != null)
					{
						GUI.skin.button.normal.background = news[new_num].pic;
						GUI.skin.button.hover.background = news[new_num].pic;
						GUI.skin.button.active.background = news[new_num].pic;
						
						GUI.skin.button.onNormal.background = news[new_num].pic;
						GUI.skin.button.onHover.background = news[new_num].pic;
						GUI.skin.button.onActive.background = news[new_num].pic;
						
						if(GUI.Button(new Rect(X - 240,20,220,200),""))
						{
							btn_sound.Play();
							news_pic_num = new_num;
							// Opens pic_news2, whose back button returns here to main.
							page = menu_items.pic_news2;
						}
					}
					else
					{
						GUI.skin.label.normal.background = def_pic;
						GUI.Label(new Rect(X - 240,20,220,200),"");
					}
				}
				else
				{
					GUI.skin.label.normal.background = def_pic;
					GUI.Label(new Rect(X - 240,20,220,200),"");
				}
				
				// Restores menu textures after the thumbnail so the seven buttons do not show the
				// news picture.
				GUI.skin.button.normal.background = menu_button_normal;
				GUI.skin.button.hover.background = menu_button_hover;
				GUI.skin.button.active.background = menu_button_hover;
				
				GUI.skin.button.onNormal.background = menu_button_hover;
				GUI.skin.button.onHover.background = menu_button_hover;
				GUI.skin.button.onActive.background = menu_button_hover;
				GUI.skin.label.normal.background = null;

				GUI.skin.button.fontSize = font_size + 10;
				// Seven buttons stacked 70 units apart from padding_up_main (offsets 0 to 420);
				// each is 50 tall, leaving a 20-unit gap.
				if(GUI.Button(new Rect(padding_right_main,padding_up_main,main_button_width,50),menu_buttons[0]))
				{
					btn_sound.Play();
					page = menu_items.select_map;
				}
				
				if(GUI.Button(new Rect(padding_right_main,padding_up_main + 70,main_button_width,50),menu_buttons[1]))
				{
					btn_sound.Play();
					page = menu_items.profile;
					
				}
				
				if(GUI.Button(new Rect(padding_right_main,padding_up_main + 140,main_button_width,50),menu_buttons[2]))
				{
					btn_sound.Play();
					page = menu_items.setting;
				}
				
				if(GUI.Button(new Rect(padding_right_main,padding_up_main + 210,main_button_width,50),menu_buttons[3]))
				{
					btn_sound.Play();
					page = menu_items.about_us;
				}


				if(GUI.Button(new Rect(padding_right_main,padding_up_main + 280,main_button_width,50),menu_buttons[4]))
				{
					btn_sound.Play();
					// Resets the advertisment counters so the page opens in its starting state
					// each time.
					adver_num = 0.0f;
					adver_change = 0;
					page = menu_items.advertisment;
				}

				if(GUI.Button(new Rect(padding_right_main,padding_up_main + 350,main_button_width,50),menu_buttons[5]))
				{
					btn_sound.Play();
					// help_num 0 selects help_pics[0] in the help page loop, so help always opens
					// on the first picture; help_change is zeroed with it.
					help_num = 0.0f;
					help_change = 0;
					page = menu_items.help;
				}
				
				if(GUI.Button(new Rect(padding_right_main,padding_up_main + 420,main_button_width,50),menu_buttons[6]))
				{
					btn_sound.Play();
					// Application.Quit has no effect inside the Unity editor; it closes only built
					// players.
					Application.Quit();
				}

				if(GUI.Button(new Rect(X - 240,240,220,50),menu_buttons[32]))
				{
					btn_sound.Play();
					// get_best_Users2 is the main-menu counterpart of get_best_Users; its page,
					// best_users2, returns to main.
					StartCoroutine("get_best_Users2");
				}

				GUI.skin.label.alignment = TextAnchor.UpperLeft;
				GUI.skin.label.fontSize = font_size + 6;
				
				// Same multiplier rules as on the login page; masters_ip[0] is read only after the
				// count test shows the list is not empty.
				if(multiple_user != 0 || masters_ip.Count >=1)
				{
					if(multiple_user != 0 || masters_ip[0].total_users)
					{
						if(total_users != "-")
						{
							int temp_total_users = Convert.ToInt32(total_users) * (multiple_user != 0 ? multiple_user : 1);
							GUI.Label(new Rect(X - 320,Y - 280,500,50),temp_total_users.ToString());
						}
						else
						{
							GUI.Label(new Rect(X - 320,Y - 280,500,50),total_users);
						}
					}
					else
					{
						GUI.Label(new Rect(X - 320,Y - 280,500,50),total_users);
					}
				}
				else
				{
					GUI.Label(new Rect(X - 320,Y - 280,500,50),total_users);
				}
				
				
				if(multiple_online != 0 || masters_ip.Count >=1)
				{
					if(multiple_online != 0 || masters_ip[0].online_users)
					{
						if(total_online_users != "-")
						{
							int temp_total_online_users = Convert.ToInt32(total_online_users) * (multiple_online != 0 ? multiple_online : 1);
							GUI.Label(new Rect(X - 320,Y - 220,500,50),temp_total_online_users.ToString());
						}
						else
						{
							GUI.Label(new Rect(X - 320,Y - 220,500,50),total_online_users);
						}
					}
					else
					{
						GUI.Label(new Rect(X - 320,Y - 220,500,50),total_online_users);
					}
				}
				else
				{
					GUI.Label(new Rect(X - 320,Y - 220,500,50),total_online_users);
				}
				
				GUI.Label(new Rect(X - 320,Y - 160,500,50),total_day_visit);
				GUI.Label(new Rect(X - 320,Y - 100,500,50),total_visit);
				

				GUI.skin.label.alignment = TextAnchor.UpperRight;
				GUI.Label(new Rect(X - 220,Y - 280,200,50),server_words[4]);
				GUI.Label(new Rect(X - 220,Y - 220,200,50),persian_words[0]);
				GUI.Label(new Rect(X - 220,Y - 160,200,50),server_words[5]);
				GUI.Label(new Rect(X - 220,Y - 100,200,50),server_words[6]);

				
				GUI.skin.label.normal.background = null;
				GUI.skin.label.font = font;
				GUI.skin.label.fontSize = font_size;
				GUI.skin.label.alignment = TextAnchor.MiddleRight;
				GUI.Label(new Rect(X - 220,Y - 50,200,50),menu_buttons[34]);
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				break;
			case menu_items.select_map:
				// Map selection: title, a 2-unit-high separator line drawn with the scroll_thumb
				// texture, then a scroll view of map buttons.
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");

				GUI.skin.label.normal.background = null;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;

				GUI.skin.label.fontSize = font_size + 8;
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(X/2 - 300,20,600,100),menu_buttons[33]);
				GUI.skin.label.normal.background = scroll_thumb;
				GUI.Label(new Rect(X/2 - 300,100,600,2),"");
				
				GUI.skin.label.normal.background = null;
				// Scrollbar and thumb textures are set for every state so the thumb keeps one look
				// while dragged; fixedWidth forces both to 30 units.
				GUI.skin.verticalScrollbar.normal.background = menu_button_normal;
				GUI.skin.verticalScrollbarThumb.normal.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.onNormal.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.hover.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.onHover.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.active.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.onActive.background = scroll_thumb;

				GUI.skin.verticalScrollbar.fixedWidth = 30;
				GUI.skin.verticalScrollbarThumb.fixedWidth = 30;

				// With no map types nothing is listed and only the back button shows.
				if(typeNamesArray.Length != 0)
				{
					// Each map button is 150 tall with a 30-unit gap, placed at y = 180 * index,
					// so the content height is Length * 180. For example, 4 maps give 720 units
					// inside a 580-unit viewport, leaving 140 to scroll. scroll_masters is shared
					// by every scroll view in this file.
					scroll_masters =  GUI.BeginScrollView(new Rect(180,125,700,580),scroll_masters,new Rect(0,0,660,typeNamesArray.Length * 180 ));

					for(int bt_num = 0; bt_num < typeNamesArray.Length; bt_num ++)
					{
						// Levels must have at least as many textures as typeNamesArray has names,
						// since the same index reads both.
						GUI.skin.button.normal.background = Levels[bt_num];
						GUI.skin.button.hover.background = Levels[bt_num];
						GUI.skin.button.active.background = Levels[bt_num];
						
						GUI.skin.button.onNormal.background = Levels[bt_num];
						GUI.skin.button.onHover.background = Levels[bt_num];
						GUI.skin.button.onActive.background = Levels[bt_num];
						if(GUI.Button(new Rect(80,30 * bt_num + 150 * bt_num,500,150),""))
						{
							// level_num is stored for the servers page, which loads
							// scenes[level_num]; typeName records the chosen map type before the
							// host list is refreshed.
							level_num = bt_num;
							typeName = typeNamesArray[bt_num];
							btn_sound.Play();
							
							// Refreshes using the first master's ip and both ports, so masters_ip
							// must have at least one entry here.
							RefreshHostList(masters_ip[0].ip, masters_ip[0].mas_port, masters_ip[0].fac_port);
							page = menu_items.servers;
						}
					}
					// These resets happen inside the scroll view, before EndScrollView closes it.
					GUI.skin.button.fontSize = font_size;
					GUI.skin.label.normal.textColor = text_color2;
					
					GUI.skin.label.alignment = TextAnchor.UpperLeft;
					GUI.EndScrollView ();
				}
				
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				
				// Menu textures are restored because the loop left the last map picture on the
				// button style.
				GUI.skin.button.normal.background = menu_button_normal;
				GUI.skin.button.hover.background = menu_button_hover;
				GUI.skin.button.active.background = menu_button_hover;
				
				GUI.skin.button.onNormal.background = menu_button_hover;
				GUI.skin.button.onHover.background = menu_button_hover;
				GUI.skin.button.onActive.background = menu_button_hover;
				
				GUI.skin.button.fontSize = font_size + 5;
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.main;
				}
				
				break;
			// Start page: thumbnail leading to pic_news3, then three buttons for servers, profile
			// and settings, and back to main.
			case menu_items.start:
				GUI.skin.label.normal.background = bg_server;
				GUI.Label(new Rect(0,0,X,Y),"");

				if(news.Count != 0)
				{
					if(news[new_num].pic != null)
					{
						GUI.skin.button.normal.background = news[new_num].pic;
						GUI.skin.button.hover.background = news[new_num].pic;
						GUI.skin.button.active.background = news[new_num].pic;
						
						GUI.skin.button.onNormal.background = news[new_num].pic;
						GUI.skin.button.onHover.background = news[new_num].pic;
						GUI.skin.button.onActive.background = news[new_num].pic;
						
						if(GUI.Button(new Rect(X - 240,20,220,200),""))
						{
							btn_sound.Play();
							news_pic_num = new_num;
							page = menu_items.pic_news3;
						}
					}
					else
					{
						GUI.skin.label.normal.background = def_pic;
						GUI.Label(new Rect(X - 240,20,220,200),"");
					}
				}
				else
				{
					GUI.skin.label.normal.background = def_pic;
					GUI.Label(new Rect(X - 240,20,220,200),"");
				}
				
				GUI.skin.button.normal.background = menu_button_normal;
				GUI.skin.button.hover.background = menu_button_hover;
				GUI.skin.button.active.background = menu_button_hover;
				
				GUI.skin.button.onNormal.background = menu_button_hover;
				GUI.skin.button.onHover.background = menu_button_hover;
				GUI.skin.button.onActive.background = menu_button_hover;
				GUI.skin.label.normal.background = null;

				GUI.skin.button.fontSize = font_size + 10;
				if(GUI.Button(new Rect(padding_right_main,padding_up_main,main_button_width,50),menu_buttons[27]))
				{
					btn_sound.Play();
					// Same refresh as on map selection; level_num keeps whatever value it last
					// had.
					RefreshHostList(masters_ip[0].ip, masters_ip[0].mas_port, masters_ip[0].fac_port);
					page = menu_items.servers;
				}
				
				if(GUI.Button(new Rect(padding_right_main,padding_up_main + 70,main_button_width,50),menu_buttons[28]))
				{
					btn_sound.Play();
					page = menu_items.profile;

				}
				
				if(GUI.Button(new Rect(padding_right_main,padding_up_main + 140,main_button_width,50),menu_buttons[29]))
				{
					btn_sound.Play();
					page = menu_items.setting;
				}

				GUI.skin.button.fontSize = font_size + 5;
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.main;
				}

				break;
	        case menu_items.profile:
				// Profile: each value is drawn twice, black at an offset of (2, 2) and then white
				// on top, which gives a drop shadow; for example 307,130 under 305,128. The
				// rich-text colour tag grays only the caption part of the white copy.
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				GUI.skin.box.normal.background = bg_box;
				GUI.skin.box.alignment = TextAnchor.MiddleCenter;
				GUI.skin.box.fontSize = font_size + 4;
				GUI.Box (new Rect (200, Y / 2 - 290, 625, 580), "");
				
				GUI.skin.label.alignment = TextAnchor.UpperRight;
				// Copies the label background from the skin field, so labels drawn after the
				// full-screen background do not repeat that texture.
				GUI.skin.label.normal.background = skin.label.normal.background;
				GUI.skin.label.fontSize = font_size + 4;

				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(307,130,500,100),script_menu_details.name + "  " + profile_words[0]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(305,128,500,100),script_menu_details.name + "  <color=#888888>" + profile_words[0] + "</color>");

				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(307,185,500,100),script_menu_details.mail + "  " + profile_words[1]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(305,183,500,100),script_menu_details.mail + "  <color=#888888>" + profile_words[1] + "</color>");

				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(307,240,500,100),script_menu_details.mobile_number + "  " + profile_words[2]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(305,238,500,100),script_menu_details.mobile_number + "  <color=#888888>" + profile_words[2] + "</color>");
				
				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(307,295,500,100),script_menu_details.login_date + "  " + profile_words[3]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(305,293,500,100),script_menu_details.login_date + "  <color=#888888>" + profile_words[3] + "</color>");

				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(307,350,500,100),script_menu_details.score + "  " + profile_words[5]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(305,348,500,100),script_menu_details.score + "  <color=#888888>" + profile_words[5] + "</color>");


				// GUI.enabled = false greys out and disables every control drawn until it is
				// reset, so the conversion button works only with a score of at least 250000; the
				// reset right after the button keeps the effect to this button alone.
				if(script_menu_details.score < 250000)
				{
					GUI.enabled = false;
				}
				if(GUI.Button(new Rect(215,350,200,50),menu_buttons[25]))
				{
					btn_sound.Play();
					StartCoroutine(changeToMoney());
				}
				GUI.enabled = true;

				// The same 250000 threshold applies to money for the cash request button.
				if(script_menu_details.money < 250000)
				{
					GUI.enabled = false;
				}
				if(GUI.Button(new Rect(215,405,200,50),menu_buttons[26]))
				{
					btn_sound.Play();
					StartCoroutine(cash_request());
				}
				GUI.enabled = true;


				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(307,407,500,100),script_menu_details.kills + "  " + profile_words[7]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(305,405,500,100),script_menu_details.kills + "  <color=#888888>" + profile_words[7] + "</color>");
				
				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(307,457,500,100),script_menu_details.deaths + "  " + profile_words[8]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(305,455,500,100),script_menu_details.deaths + "  <color=#888888>" + profile_words[8] + "</color>");

				
				GUI.skin.label.alignment = TextAnchor.UpperLeft;					
				GUI.skin.button.fontSize = font_size + 5;
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.main;
				}
				
				// edit_name is seeded with the current name so the edit field opens filled in.
				if(GUI.Button(new Rect(X - 215,Y - 60,200,50),menu_buttons[11]))
				{
					btn_sound.Play();
					page = menu_items.edit_profile;
					edit_name = script_menu_details.name;
				}
				break;
			case menu_items.edit_profile:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				GUI.skin.box.normal.background = bg_box;
				GUI.skin.box.alignment = TextAnchor.MiddleCenter;
				GUI.skin.box.fontSize = font_size + 4;
				// Text field alignment and size are set here and are not reset at the end of this
				// case; the next pass's base settings at the top of OnGUI cover the font and
				// textures, while other pages set what they need.
				GUI.skin.textField.alignment = TextAnchor.MiddleLeft;
				GUI.skin.textField.fontSize = font_size + 4;
				
				GUI.Box (new Rect (200, Y / 2 - 290, 625, 580), "");
				
				GUI.skin.label.alignment = TextAnchor.UpperRight;
				GUI.skin.label.normal.background = skin.label.normal.background;
				GUI.skin.label.fontSize = font_size + 4;
				GUI.skin.label.normal.textColor = Color.black;

				// Same red rich-text prefix as registration, shown after a rejected name.
				if(!alert_incorrectName)
				{
					GUI.Label(new Rect(160,120,500,100),editProfile_words[0]);
				}
				else
				{
					GUI.Label(new Rect(160,120,500,100),login_words[6] + editProfile_words[0]);
				}

				GUI.skin.label.normal.textColor = Color.white;
				if(!alert_incorrectName)
				{
					GUI.Label(new Rect(160,118,500,100),"<color=#888888>" + editProfile_words[0] + "</color>");
				}
				else
				{
					GUI.Label(new Rect(160,118,500,100),"<color=#ff0000>" + login_words[6] + "</color><color=#888888>" + editProfile_words[0] + "</color>");
				}

				// X/2 - 150 centres the 300-wide field; the field holds at most 25 characters and
				// is filtered by rgx_En.
				edit_name = GUI.TextField(new Rect(X/2-150,158,300,50),edit_name,25);	
				edit_name = rgx_En.Replace(edit_name,"");
				GUI.skin.button.fontSize = font_size + 5;
				if(GUI.Button(new Rect(X/2-70,223,140,50),menu_buttons[12]))	
				{
					btn_sound.Play();
					
					// Same filter test as registration: the filtered text must contain the
					// lower-cased name, or the field is cleared and the alert shown.
					string lower_name = edit_name.ToLower();
					string filtered_name = script_filter.checkText(edit_name);
					
					if(filtered_name.IndexOf(lower_name) != -1)
					{
						StartCoroutine(editProfileName(edit_name));
						alert_incorrectName = false;
					}
					else
					{
						edit_name = string.Empty;
						alert_incorrectName = true;
					}
				}

				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(160,310,500,100),editProfile_words[1]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(160,308,500,100),"<color=#888888>"+editProfile_words[1]+"</color>");
				// The three password fields hold up to 6 characters each, filtered by rgx_number.
				last_pass = GUI.TextField(new Rect(X/2-150,348,300,50),last_pass,6);
				last_pass = rgx_number.Replace(last_pass,"");

				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(160,410,500,100),editProfile_words[2]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(160,408,500,100),"<color=#888888>"+editProfile_words[2]+"</color>");
				new_pass = GUI.TextField(new Rect(X/2-150,448,300,50),new_pass,6);
				new_pass = rgx_number.Replace(new_pass,"");

				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(160,510,500,100),editProfile_words[3]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(160,508,500,100),"<color=#888888>"+editProfile_words[3]+"</color>");
				repeat_pass = GUI.TextField(new Rect(X/2-150,548,300,50),repeat_pass,6);
				repeat_pass = rgx_number.Replace(repeat_pass, "");

				
				if(GUI.Button(new Rect(X/2-70,610,140,50),menu_buttons[12]))
				{
					btn_sound.Play();
					
				    // Checks in order: the old password must match the stored one (12), all three
				    // must be at least 4 long (14), new and repeat must match (16), and the new
				    // password must differ from the old one (17). For example, old "1234" correct,
				    // new "5678" and repeat "5679" gives 16. Only then does editProfilePass run.
				    if(last_pass != script_menu_details.pass)
					{
		
						message_box_num = 12;
						show_loading = true;
					}
					else if(last_pass.Length < 4 || new_pass.Length < 4 || repeat_pass.Length < 4)
					{
						message_box_num = 14;
						show_loading = true;
					}
					else if(new_pass != repeat_pass)
					{
						message_box_num = 16;
						show_loading = true;
					}
					else if(last_pass == new_pass)
					{
						message_box_num = 17;
						show_loading = true;
					}
					else
					{
						StartCoroutine(editProfilePass(last_pass,new_pass,repeat_pass));
					}
				}
				
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					last_pass = string.Empty;
					new_pass = string.Empty;
					repeat_pass = string.Empty;
					// A focused TextField keeps its own editing copy of the text, so dropping
					// focus is needed for the emptied strings to show as empty.
					GUI.FocusControl("");
					alert_incorrectName = false;
					page = menu_items.profile;
				}
				break;
			case menu_items.servers:
				// Server list: column headers, then one row per entry in hostList inside a scroll
				// view.
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");

				GUI.skin.label.normal.background = null;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				
				GUI.skin.label.fontSize = font_size + 8;
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(682,60,135,50),server_words[0]);
				GUI.Label(new Rect(572,60,95,50),server_words[1]);
				GUI.Label(new Rect(402,60,155,50),server_words[2]);
				GUI.Label(new Rect(207,60,180,50),server_words[3]);

				GUI.skin.verticalScrollbar.normal.background = menu_button_normal;
				GUI.skin.verticalScrollbarThumb.normal.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.onNormal.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.hover.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.onHover.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.active.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.onActive.background = scroll_thumb;
				
				GUI.skin.verticalScrollbar.fixedWidth = 30;
				GUI.skin.verticalScrollbarThumb.fixedWidth = 30;

				// With server_num 0 no list is drawn, and only the back and refresh buttons show.
				if(server_num != 0)
				{
					// Rows are 115 units apart and five fit in the 580-unit viewport (5 * 115 =
					// 575), so each extra host adds 115. For example, 8 hosts give 580 + 3 * 115 =
					// 925.
					scroll_masters =  GUI.BeginScrollView(new Rect(180,125,700,580),scroll_masters,new Rect(0,0,660,580 + (hostList.Length - 5) * 115));
					GUI.skin.box.normal.background = bg_box;
					
					// GUI.color tints everything drawn after it; opaque white means no tint.
					GUI.color = new Color(1,1,1,1);
					
					// The backing box uses the same height as the scroll content, with a floor of
					// 580 for fewer than five hosts.
					if(hostList.Length >= 5)
					{
						GUI.Box (new Rect (0, 0, 660, 580 + (hostList.Length - 5) * 115), "");
					}
					else
					{
						GUI.Box (new Rect (0, 0, 660, 580), "");
					}
					
					GUI.color = new Color(1,1,1,1);
					
					GUI.skin.button.normal.background = menu_button_normal;
					GUI.skin.button.onNormal.background =  menu_button_hover;
					GUI.skin.button.hover.background = menu_button_hover;
					GUI.skin.button.onHover.background =  menu_button_hover;
					GUI.skin.button.active.background =  menu_button_hover;
					GUI.skin.button.onActive.background =  menu_button_hover;

					GUI.skin.button.fontSize = font_size + 10;
					for(int i = 0; i < hostList.Length; i ++)
					{
						// Subtracting 1 from both sides is the same as connectedPlayers ==
						// playerLimit, so a full server's join button is disabled. The displayed
						// counts also subtract 1: 5 connected with a limit of 9 shows 4 and 8.
						if(hostList[i].connectedPlayers - 1 == hostList[i].playerLimit - 1)
						{
							GUI.enabled = false;
						}
						else
						{
							GUI.enabled = true;
						}



						if(GUI.Button(new Rect(27,20 + 115 * i,180,75),btn_words[1]))
						{
							btn_sound.Play();
							// The chosen host entry is stored on script_menu_details before the
							// scene load starts, and the page switches to loading so its progress
							// bar shows while LoadALevel runs.
							script_menu_details.server_data = hostList[i];
							page = menu_items.loading;
							StartCoroutine(LoadALevel(scenes[level_num]));
						}
						// Re-enabled after each button so the disabled state of a full server does
						// not spread to the labels or to the next row.
						GUI.enabled = true;

						GUI.Label(new Rect(222,20 + 115 * i,155,75),(hostList[i].connectedPlayers - 1).ToString());
						GUI.Label(new Rect(392,20 + 115 * i,95,75),(hostList[i].playerLimit - 1).ToString());
						// The first column shows a 1-based row number.
						GUI.Label(new Rect(502,20 + 115 * i,135,75),(i + 1).ToString());
						GUI.skin.label.normal.background = scroll_thumb;
						// A 2-unit separator under each row at y = 115 + 115 * i, drawn with the
						// label background texture and then cleared.
						GUI.Label(new Rect(5,115 + 115 * i ,650,2),"");
						GUI.skin.label.normal.background = null;
					}

					GUI.skin.button.fontSize = font_size;
					GUI.skin.label.normal.textColor = text_color2;
					
					GUI.skin.label.alignment = TextAnchor.UpperLeft;
					GUI.EndScrollView ();
				}
				else
				{
					
				}
								
				GUI.skin.button.normal.background = menu_button_normal;
				GUI.skin.button.hover.background = menu_button_hover;
				GUI.skin.button.active.background = menu_button_hover;
				
				GUI.skin.button.onNormal.background = menu_button_hover;
				GUI.skin.button.onHover.background = menu_button_hover;
				GUI.skin.button.onActive.background = menu_button_hover;

				GUI.skin.button.fontSize = font_size + 5;
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.select_map;
				}
				
				if(GUI.Button(new Rect(X - 215,Y - 60,200,50),menu_buttons[30]))
				{
					btn_sound.Play();
					// Refresh reuses the first master's address, so masters_ip needs an entry here
					// too.
					RefreshHostList(masters_ip[0].ip, masters_ip[0].mas_port, masters_ip[0].fac_port);
				}

				break;
			// Update notes: updates_status[0] is the title, and entries 1 onward are listed 60
			// units apart starting at y = 20.
			case menu_items.updates:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				GUI.skin.label.normal.background = null;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				
				GUI.skin.label.normal.textColor = Color.white;
				GUI.skin.label.fontSize = font_size + 20;
				GUI.Label(new Rect(X/2 - 500,20,1000,50),updates_status[0]);
				GUI.skin.label.fontSize = font_size + 3;
				
				
				
				
				GUI.skin.verticalScrollbar.normal.background = menu_button_normal;
				GUI.skin.verticalScrollbarThumb.normal.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.onNormal.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.hover.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.onHover.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.active.background = scroll_thumb;
				GUI.skin.verticalScrollbarThumb.onActive.background = scroll_thumb;
				
				GUI.skin.verticalScrollbar.fixedWidth = 30;
				GUI.skin.verticalScrollbarThumb.fixedWidth = 30;
				

				// Content height is 580 + (Length - 5) * 60. For example, 11 entries (10 lines)
				// give 940.
				scroll_masters =  GUI.BeginScrollView(new Rect(50, 90,930,580),scroll_masters,new Rect(0,0,890,580 + (updates_status.Length - 5) * 60));
				GUI.skin.box.normal.background = bg_box;
				
				GUI.color = new Color(1,1,1,1);
				
				GUI.Box (new Rect (0, 0, 890, 580 + (updates_status.Length - 5) * 60), "");
				
				GUI.color = new Color(1,1,1,1);
				
				GUI.skin.button.normal.background = menu_button_normal;
				GUI.skin.button.onNormal.background =  menu_button_hover;
				GUI.skin.button.hover.background = menu_button_hover;
				GUI.skin.button.onHover.background =  menu_button_hover;
				GUI.skin.button.active.background =  menu_button_hover;
				GUI.skin.button.onActive.background =  menu_button_hover;
				
				GUI.skin.button.fontSize = font_size + 10;

				GUI.skin.label.alignment = TextAnchor.MiddleRight;
				// The loop stops at Length - 1 because it reads i + 1; an array holding only the
				// title draws no lines.
				for(int i = 0; i < updates_status.Length - 1; i ++)
				{
					GUI.Label(new Rect(10,20 + 60 * i,850,75),updates_status[i+1]);
				}
				
				GUI.skin.button.fontSize = font_size;
				GUI.skin.label.normal.textColor = text_color2;
				
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
				GUI.EndScrollView ();
				
				// Border lines are drawn after EndScrollView, so they sit at fixed screen
				// positions over the top and bottom edges of the scroll area.
				GUI.skin.label.normal.background = scroll_thumb;
				GUI.Label(new Rect(52, 91,888,4),"");
				GUI.Label(new Rect(52, 666,888,4),"");

				GUI.skin.label.normal.background = null;

				GUI.skin.button.fontSize = font_size + 5;		
				if(GUI.Button(new Rect(X/2 - 100,Y - 60,200,50),btn_words[2]))
				{
					btn_sound.Play();
					page = menu_items.main;
					// Closing the notes returns to main and calls set_version.
					set_version();
				}
				
				break;
			// Leaderboard reached from login: drawn only once best_users_load is true; before that
			// only the background shows.
			case menu_items.best_users1:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				GUI.skin.label.normal.background = null;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				
				GUI.skin.label.fontSize = font_size + 8;
				GUI.skin.label.normal.textColor = Color.white;

				if(best_users_load)
				{
					GUI.skin.label.fontSize = font_size + 20;
					GUI.Label(new Rect(X/2 - 500,20,1000,50),bet_users_words[5]);
					GUI.skin.label.fontSize = font_size + 8;

					GUI.Label(new Rect(832,80,135,50),bet_users_words[0]);
					GUI.Label(new Rect(123,80,95,50),bet_users_words[1]);
					GUI.Label(new Rect(692,80,95,50),bet_users_words[2]);
					GUI.Label(new Rect(487,80,180,50),bet_users_words[3]);
					GUI.Label(new Rect(327,80,180,50),bet_users_words[4]);

					
					
					GUI.skin.verticalScrollbar.normal.background = menu_button_normal;
					GUI.skin.verticalScrollbarThumb.normal.background = scroll_thumb;
					GUI.skin.verticalScrollbarThumb.onNormal.background = scroll_thumb;
					GUI.skin.verticalScrollbarThumb.hover.background = scroll_thumb;
					GUI.skin.verticalScrollbarThumb.onHover.background = scroll_thumb;
					GUI.skin.verticalScrollbarThumb.active.background = scroll_thumb;
					GUI.skin.verticalScrollbarThumb.onActive.background = scroll_thumb;
					
					GUI.skin.verticalScrollbar.fixedWidth = 30;
					GUI.skin.verticalScrollbarThumb.fixedWidth = 30;
					
					
					// The view spans the canvas minus 10 units on each side; the content height is
					// 540 + (Count - 5) * 39. For example, 20 users give 540 + 585 = 1125, while
					// the rows placed 55 apart reach y = 10 + 19 * 55 + 55 = 1110.
					scroll_masters =  GUI.BeginScrollView(new Rect(X / 2 - (X - 20) / 2, 145, X - 20, 540),scroll_masters,new Rect(0,0,X - 60,540 + (best_users.Count - 5) * 39));
					GUI.skin.box.normal.background = bg_box;
					
					GUI.color = new Color(1,1,1,1);
					
					GUI.Box (new Rect (0, 0, X - 60, 540 + (best_users.Count - 5) * 39), "");
					
					
					
					for(int i = 0; i < best_users.Count ; i ++)
					{
						// The signed-in player's row, matched by mail, is drawn in yellow; the
						// colour is set back to white at the end of each row so only that row
						// changes.
						if(best_users[i].mail == script_menu_details.mail)
						{
							GUI.skin.label.normal.textColor = new Color32(255,235,0,255);
						}

						// Numeric columns are placed from the right edge (X - 190, - 350, - 510, -
						// 670); the name on the left uses a font 6 points smaller, restored right
						// after.
						GUI.Label(new Rect(X - 190,10 + i * 55,105,55),best_users[i].rank.ToString());
						GUI.Label(new Rect(X - 350,10 + i * 55,105,55),best_users[i].karma.ToString());
						GUI.Label(new Rect(X - 510,10 + i * 55,105,55),best_users[i].kill.ToString());
						GUI.Label(new Rect(X - 670,10 + i * 55,105,55),best_users[i].death.ToString());
						GUI.skin.label.fontSize = font_size + 2;
						GUI.Label(new Rect(10,10 + i * 55,300,55),best_users[i].name);
						GUI.skin.label.fontSize = font_size + 8;
						
						GUI.skin.label.normal.textColor = Color.white;
						
						GUI.skin.label.normal.background = scroll_thumb;
						GUI.Label(new Rect(5,60 + i * 55,X - 70,2),"");
						GUI.skin.label.normal.background = null;
					}
					
					GUI.EndScrollView ();
					
					GUI.skin.label.normal.background = scroll_thumb;
					GUI.Label(new Rect(12, 144,X - 65,4),"");
					GUI.Label(new Rect(12, 681,X - 65,4),"");
					
					GUI.skin.label.normal.background = null;



					GUI.skin.button.fontSize = font_size + 5;
					
					if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
					{
						btn_sound.Play();
						page = menu_items.login;
					}
					
					// Refresh restarts get_best_Users and sets page to login in the same click.
					if(GUI.Button(new Rect(X - 215,Y - 60,200,50),menu_buttons[30]))
					{
						StartCoroutine("get_best_Users");
						page = menu_items.login;
					}



				}
				else
				{
					
				}

				break;
			// Same leaderboard as best_users1, but driven by get_best_Users2 and returning to
			// main.
			case menu_items.best_users2:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				GUI.skin.label.normal.background = null;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				
				GUI.skin.label.fontSize = font_size + 8;
				GUI.skin.label.normal.textColor = Color.white;
				
				if(best_users_load)
				{
					GUI.skin.label.fontSize = font_size + 20;
					GUI.Label(new Rect(X/2 - 500,20,1000,50),bet_users_words[5]);
					GUI.skin.label.fontSize = font_size + 8;
					
					GUI.Label(new Rect(832,80,135,50),bet_users_words[0]);
					GUI.Label(new Rect(123,80,95,50),bet_users_words[1]);
					GUI.Label(new Rect(692,80,95,50),bet_users_words[2]);
					GUI.Label(new Rect(487,80,180,50),bet_users_words[3]);
					GUI.Label(new Rect(327,80,180,50),bet_users_words[4]);
					
					
					
					GUI.skin.verticalScrollbar.normal.background = menu_button_normal;
					GUI.skin.verticalScrollbarThumb.normal.background = scroll_thumb;
					GUI.skin.verticalScrollbarThumb.onNormal.background = scroll_thumb;
					GUI.skin.verticalScrollbarThumb.hover.background = scroll_thumb;
					GUI.skin.verticalScrollbarThumb.onHover.background = scroll_thumb;
					GUI.skin.verticalScrollbarThumb.active.background = scroll_thumb;
					GUI.skin.verticalScrollbarThumb.onActive.background = scroll_thumb;
					
					GUI.skin.verticalScrollbar.fixedWidth = 30;
					GUI.skin.verticalScrollbarThumb.fixedWidth = 30;
					
					
					scroll_masters =  GUI.BeginScrollView(new Rect(X / 2 - (X - 20) / 2, 145, X - 20, 540),scroll_masters,new Rect(0,0,X - 60,540 + (best_users.Count - 5) * 39));
					GUI.skin.box.normal.background = bg_box;
					
					GUI.color = new Color(1,1,1,1);
					
					GUI.Box (new Rect (0, 0, X - 60, 540 + (best_users.Count - 5) * 39), "");
					
					
					
					for(int i = 0; i < best_users.Count ; i ++)
					{
						if(best_users[i].mail == script_menu_details.mail)
						{
							GUI.skin.label.normal.textColor = new Color32(255,235,0,255);
						}

						GUI.Label(new Rect(X - 190,10 + i * 55,105,55),best_users[i].rank.ToString());
						GUI.Label(new Rect(X - 350,10 + i * 55,105,55),best_users[i].karma.ToString());
						GUI.Label(new Rect(X - 510,10 + i * 55,105,55),best_users[i].kill.ToString());
						GUI.Label(new Rect(X - 670,10 + i * 55,105,55),best_users[i].death.ToString());
						GUI.skin.label.fontSize = font_size + 2;
						GUI.Label(new Rect(10,10 + i * 55,300,55),best_users[i].name);
						GUI.skin.label.fontSize = font_size + 8;
						
						GUI.skin.label.normal.textColor = Color.white;
						
						GUI.skin.label.normal.background = scroll_thumb;
						GUI.Label(new Rect(5,60 + i * 55,X - 70,2),"");
						GUI.skin.label.normal.background = null;
					}
					
					GUI.EndScrollView ();
					
					GUI.skin.label.normal.background = scroll_thumb;
					GUI.Label(new Rect(12, 144,X - 65,4),"");
					GUI.Label(new Rect(12, 681,X - 65,4),"");
					
					GUI.skin.label.normal.background = null;
					
					
					
					GUI.skin.button.fontSize = font_size + 5;
					
					if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
					{
						btn_sound.Play();
						page = menu_items.main;
					}
					
					if(GUI.Button(new Rect(X - 215,Y - 60,200,50),menu_buttons[30]))
					{
						StartCoroutine("get_best_Users2");
						page = menu_items.main;
					}
					
					
					
				}
				else
				{
					
				}
				
				break;
				
			case menu_items.setting:
				// Settings: aim sensitivity slider with -/+ buttons, then audio, level detail,
				// quality and resolution buttons.
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				GUI.skin.box.normal.background = bg_box;
				GUI.skin.box.alignment = TextAnchor.MiddleCenter;
				GUI.skin.box.fontSize = font_size + 4;
				GUI.Box (new Rect (200, Y / 2 - 290, 625, 580), "");
				
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.skin.label.normal.background = skin.label.normal.background;
				GUI.skin.label.fontSize = font_size + 4;

				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(X/2 - 250,120,500,100),menu_buttons[13]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(X/2 - 250,118,500,100),"<color=#888888>" + menu_buttons[13] + "</color>");

				// The slider and thumb get fixed 25-unit sizes only for this slider and are put
				// back from the skin field right after it.
				GUI.skin.horizontalSlider.fixedHeight = 25;
				
				GUI.skin.horizontalSlider.normal.background = menu_button_normal;
				
				GUI.skin.horizontalSliderThumb.fixedHeight = 25;
				GUI.skin.horizontalSliderThumb.fixedWidth = 25;
				GUI.skin.horizontalSliderThumb.normal.background = menu_button_normal;
				GUI.skin.horizontalSliderThumb.hover.background = menu_button_hover;
				GUI.skin.horizontalSliderThumb.active.background = menu_button_hover;
				
				GUI.skin.horizontalSliderThumb.onNormal.background = menu_button_hover;
				GUI.skin.horizontalSliderThumb.onHover.background = menu_button_hover;
				GUI.skin.horizontalSliderThumb.onActive.background = menu_button_hover;

				// The slider limits the value to the range 10 to 240.
				script_menu_details.aim_sensivity = GUI.HorizontalSlider(new Rect(X/2-150, 170,300,100), script_menu_details.aim_sensivity, 10, 240);
				
				GUI.skin.horizontalSlider.fixedHeight = skin.horizontalSlider.fixedHeight;
				
				GUI.skin.horizontalSliderThumb.fixedHeight = skin.horizontalSliderThumb.fixedHeight;
				GUI.skin.horizontalSliderThumb.fixedWidth = skin.horizontalSliderThumb.fixedWidth;
				
				// The -/+ buttons use the skin field's button textures; the menu textures are
				// reassigned after them.
				GUI.skin.button.normal.background = skin.button.normal.background;
				GUI.skin.button.hover.background = skin.button.hover.background;
				GUI.skin.button.active.background = skin.button.active.background;
				
				GUI.skin.button.onNormal.background = skin.button.onNormal.background;
				GUI.skin.button.onHover.background = skin.button.onHover.background;
				GUI.skin.button.onActive.background = skin.button.onActive.background;

				if(GUI.Button(new Rect(X/2-220, 160, 50, 50), "-"))
				{
					btn_sound.Play();
					// One step per click, clamped to 10..240. For example, 10.5 goes down to 9.5
					// and is clamped to 10.
					script_menu_details.aim_sensivity --;
					if(script_menu_details.aim_sensivity <= 10)
					{
						script_menu_details.aim_sensivity  = 10;
					}
				}
				
				if(GUI.Button(new Rect(X/2+170, 160, 50, 50), "+"))
				{
					btn_sound.Play();
					script_menu_details.aim_sensivity ++;
					if(script_menu_details.aim_sensivity >= 240)
					{
						script_menu_details.aim_sensivity = 240;
					}
				}

				GUI.skin.button.normal.background = menu_button_normal;
				GUI.skin.button.hover.background = menu_button_hover;
				GUI.skin.button.active.background = menu_button_hover;
				
				GUI.skin.button.onNormal.background = menu_button_hover;
				GUI.skin.button.onHover.background = menu_button_hover;
				GUI.skin.button.onActive.background = menu_button_hover;
				
				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(X/2 - 250,250,500,100),menu_buttons[14]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(X/2 - 250,248,500,100),"<color=#888888>" + menu_buttons[14] + "</color>");
				
				// audio_enable is 0 or 1, so the label is menu_buttons[15] or [16]; each click
				// flips it and calls audio_setting to apply it.
				if(GUI.Button(new Rect(X/2 - 100,280,200,50),menu_buttons[15 + script_menu_details.audio_enable]))
				{
					btn_sound.Play();
					if(script_menu_details.audio_enable == 1)
					{
						script_menu_details.audio_enable = 0;
						script_menu_details.audio_setting();
					}
					else
					{
						script_menu_details.audio_enable = 1;
						script_menu_details.audio_setting();
					}
				}

				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(X/2 - 250,360,500,100),menu_buttons[20]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(X/2 - 250,358,500,100),"<color=#888888>" + menu_buttons[20] + "</color>");
				
				// level_details_setting cycles 1, 2, 3, 1, and the label index 20 - setting gives
				// 19, 18, 17. Quality and resolution below use the same cycle and the same three
				// labels, so each setting must stay within 1..3 for the index to land on them.
				if(GUI.Button(new Rect(X/2 - 100,390,200,50),menu_buttons[20 - script_menu_details.level_details_setting]))
				{
					btn_sound.Play();
					script_menu_details.level_details_setting ++;
					if(script_menu_details.level_details_setting > 3)
					{
						script_menu_details.level_details_setting = 1;
					}
					// set_levelDetail applies the new value immediately on every click.
					set_levelDetail();
				}

				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(X/2 - 250,470,500,100),menu_buttons[21]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(X/2 - 250,468,500,100),"<color=#888888>" + menu_buttons[21] + "</color>");
				
				if(GUI.Button(new Rect(X/2 - 100,500,200,50),menu_buttons[20 - script_menu_details.quality_setting]))
				{
					btn_sound.Play();
					script_menu_details.quality_setting ++;
					
					if(script_menu_details.quality_setting > 3)
					{
						script_menu_details.quality_setting = 1;
					}
					
					set_quality();
				}
				
				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(X/2 - 250,580,500,100),menu_buttons[22]);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(new Rect(X/2 - 250,578,500,100),"<color=#888888>" + menu_buttons[22] + "</color>");
				
				if(GUI.Button(new Rect(X/2 - 100,610,200,50),menu_buttons[20 - script_menu_details.resolution_setting]))
				{
					btn_sound.Play();
					script_menu_details.resolution_setting ++;
					if(script_menu_details.resolution_setting > 3)
					{
						script_menu_details.resolution_setting = 1;
					}
					set_resolution();
				}
				
				GUI.skin.button.fontSize = font_size + 5;
				
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					// set_aim runs only when leaving settings with this button; the slider and the
					// -/+ buttons just change the stored value.
					set_aim();
					page = menu_items.main;
				}
				break;
		
			case menu_items.advertisment:
				// Advertisment page: a backing box, then a second box without background carrying
				// two text lines, and a button that opens a web page.
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				GUI.skin.box.normal.background = bg_box;
				GUI.skin.box.alignment = TextAnchor.MiddleCenter;
				GUI.skin.box.fontSize = font_size + 6;
				
				GUI.Box (new Rect (200, Y / 2 - 290, 625, 580), "");
				
				// Clearing the box background lets the text box sit over the backing box without
				// drawing the texture twice.
				GUI.skin.box.normal.background = null;
				GUI.Box (new Rect (200, Y / 2 - 290, 625, 580), persian_words[12]+"\n \n"+persian_words[13]);
				
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.skin.label.normal.background = skin.label.normal.background;
				GUI.skin.label.fontSize = font_size + 4;
				
				GUI.skin.button.fontSize = font_size + 5;
			
				if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),menu_buttons[4]))
				{
					btn_sound.Play();
					Application.OpenURL(@"http://www.teltavio.example/blackandwhite.php#advers");
				}
			
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.main;
				}
				
				break;
			// Works page: a waiting message while watting_work is set; otherwise the item at
			// work_num or one of two empty-state messages.
			case menu_items.works:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				if(watting_work)
				{
					GUI.skin.box.normal.background = bg_box;
					GUI.skin.box.alignment = TextAnchor.MiddleCenter;
					GUI.skin.box.fontSize = font_size + 4;
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box (new Rect (200, 125, 625, 580), persian_words[1]);
					GUI.skin.box.normal.background = null;
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box (new Rect (198, 123, 625, 580), persian_words[1]);
					GUI.skin.box.fontSize = font_size;
					GUI.skin.box.alignment = TextAnchor.UpperLeft;
				}
				else
				{
					if(works.Count != 0)
					{
						// The loop draws only the item whose index equals work_num; every other
						// index is skipped.
						for(int i = 0; i < works.Count; i ++)
						{
							if(work_num == i)
							{						
								GUI.skin.label.alignment = TextAnchor.UpperCenter;
								GUI.skin.label.normal.background = skin.label.normal.background;
								GUI.skin.label.fontSize = font_size + 8;
								GUI.skin.label.normal.textColor = Color.black;
								// Title with a 2-unit shadow: black copy first, then text_color2
								// on top.
								GUI.Label(new Rect(22,42,X - 42,150),works[i].name);
								GUI.skin.label.normal.textColor = text_color2;
								GUI.Label(new Rect(20,40,X - 40,150),works[i].name);
								
								GUI.skin.label.fontSize = font_size;
								GUI.skin.label.alignment = TextAnchor.UpperLeft;
								
								if(works[i].pic != null)
								{
									GUI.skin.button.normal.background = works[i].pic;
									
									GUI.skin.button.active.background = works[i].pic;
									GUI.skin.button.hover.background = works[i].pic;
									
									GUI.skin.button.onNormal.background = works[i].pic;
									GUI.skin.button.onActive.background = works[i].pic;
									GUI.skin.button.onHover.background = works[i].pic;
									
									// The work picture is a button that opens that item's url.
									if(GUI.Button(new Rect(198, 103, 625, 580), ""))
									{
										btn_sound.Play();
										Application.OpenURL(works[i].url);
									}
									
								}
								else
								{
									GUI.skin.box.normal.background = bg_box;
									GUI.skin.box.alignment = TextAnchor.MiddleCenter;
									GUI.skin.box.fontSize = font_size + 4;
									GUI.skin.box.normal.textColor = Color.black;
									GUI.Box (new Rect (200, 125, 625, 580), persian_words[2]);
									GUI.skin.box.normal.background = null;
									GUI.skin.box.normal.textColor = Color.white;
									GUI.Box (new Rect (198, 123, 625, 580), persian_words[2]);
									GUI.skin.box.fontSize = font_size;
									GUI.skin.box.alignment = TextAnchor.UpperLeft;
								}
							   
							   
							}
						}
					}
					else if(works.Count == 0 && server_connection_work)
					{
						GUI.skin.box.normal.background = bg_box;
						GUI.skin.box.alignment = TextAnchor.MiddleCenter;
						GUI.skin.box.fontSize = font_size + 4;
						GUI.skin.box.normal.textColor = Color.black;
						GUI.Box (new Rect (200, 125, 625, 580), persian_words[4]);
						GUI.skin.box.normal.background = null;
						GUI.skin.box.normal.textColor = Color.white;
						GUI.Box (new Rect (198, 123, 625, 580), persian_words[4]);
						GUI.skin.box.fontSize = font_size;
						GUI.skin.box.alignment = TextAnchor.UpperLeft;
					}
					else if(works.Count == 0 && !server_connection_work)
					{
						GUI.skin.box.normal.background = bg_box;
						GUI.skin.box.alignment = TextAnchor.MiddleCenter;
						GUI.skin.box.fontSize = font_size + 4;
						GUI.skin.box.normal.textColor = Color.black;
						GUI.Box (new Rect (200, 125, 625, 580), persian_words[3]);
						GUI.skin.box.normal.background = null;
						GUI.skin.box.normal.textColor = Color.white;
						GUI.Box (new Rect (198, 123, 625, 580), persian_words[3]);
						GUI.skin.box.fontSize = font_size;
						GUI.skin.box.alignment = TextAnchor.UpperLeft;
					}
					
				}
				
				GUI.skin.button.normal.background = left_button_normal;
				GUI.skin.button.hover.background = left_button_hover;
				GUI.skin.button.active.background = left_button_hover;
				
				GUI.skin.button.onNormal.background = left_button_hover;
				GUI.skin.button.onHover.background = left_button_hover;
				GUI.skin.button.onActive.background = left_button_hover;
				// The left arrow is drawn only when a previous item exists, because && stops
				// before GUI.Button otherwise. A click is taken only while neither work_inc nor
				// work_dec is set, so a second click during a change does nothing.
				if(work_num - 1 >= 0 && GUI.Button(new Rect(105,Y/2 - 100,70,200),"") && !work_inc && !work_dec)
				{
					btn_sound.Play();
					if(work_num - 1 >= 0)
					{
						work_change --;
						work_dec = true;
					}
				}
				
				GUI.skin.button.normal.background = right_button_normal;
				GUI.skin.button.hover.background = right_button_hover;
				GUI.skin.button.active.background = right_button_hover;
				
				GUI.skin.button.onNormal.background = right_button_hover;
				GUI.skin.button.onHover.background = right_button_hover;
				GUI.skin.button.onActive.background = right_button_hover;
				// Same for the right arrow, drawn only when work_num + 1 < works.Count.
				if(work_num + 1 < works.Count && GUI.Button(new Rect(X - 175,Y/2 - 100,70,200),"") && !work_inc && !work_dec)
				{
					btn_sound.Play();
					if(work_num + 1 < works.Count)
					{
						work_change ++;
						work_inc = true;
					}
				}
				
				GUI.skin.button.fontSize = font_size + 5;

				// Restores the menu look after the arrow textures so the back button draws
				// normally.
				GUI.skin.button.normal.background = menu_button_normal;
				GUI.skin.button.hover.background = menu_button_hover;
				GUI.skin.button.active.background = menu_button_hover;

				GUI.skin.button.onNormal.background = menu_button_hover;
				GUI.skin.button.onHover.background = menu_button_hover;
				GUI.skin.button.onActive.background = menu_button_hover;

				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					// Back returns to about_us, the page that opens works.
					page = menu_items.about_us;
				}
				
				
				break;
			case menu_items.help:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				GUI.skin.button.normal.background = left_button_normal;
				GUI.skin.button.hover.background = left_button_hover;
				GUI.skin.button.active.background = left_button_hover;
				
				GUI.skin.button.onNormal.background = left_button_hover;
				GUI.skin.button.onHover.background = left_button_hover;
				GUI.skin.button.onActive.background = left_button_hover;
				// help_num - 1 >= 0 hides the left arrow on the first picture; for example,
				// help_num 0 gives -1 and no arrow.
				if(help_num - 1 >= 0 && GUI.Button(new Rect(105,Y/2 - 100,70,200),"") && !help_inc && !help_dec)
				{
					btn_sound.Play();
					if(help_num - 1 >= 0)
					{
						help_change --;
						help_dec = true;
					}
				}
				
				GUI.skin.button.normal.background = right_button_normal;
				GUI.skin.button.hover.background = right_button_hover;
				GUI.skin.button.active.background = right_button_hover;
				
				GUI.skin.button.onNormal.background = right_button_hover;
				GUI.skin.button.onHover.background = right_button_hover;
				GUI.skin.button.onActive.background = right_button_hover;
				if(help_num + 1 < help_pics.Length && GUI.Button(new Rect(X - 175,Y/2 - 100,70,200),"") && !help_inc && !help_dec)
				{
					btn_sound.Play();
					if(help_num + 1 < help_pics.Length)
					{
						help_change ++;
						help_inc = true;
					}
				}

				// help_num is compared with the int index, so a picture shows only while help_num
				// holds an exact whole number; for example, 1.0 matches help_pics[1].
				for(int i = 0; i < help_pics.Length; i ++)
				{
					if(help_num == i)
					{
						GUI.skin.button.normal.background = help_pics[i];
						GUI.skin.button.hover.background = help_pics[i];
						GUI.skin.button.active.background = help_pics[i];

						GUI.skin.button.onHover.background = help_pics[i];
						GUI.skin.button.onActive.background = help_pics[i];
						
						// The picture is drawn as a button; clicking it only plays the sound.
						if(GUI.Button(new Rect(200, Y / 2 - 290, 625, 580),""))
						{
							btn_sound.Play();
						}
					}
				}

				GUI.skin.button.normal.background = menu_button_normal;
				GUI.skin.button.hover.background = menu_button_hover;
				GUI.skin.button.active.background = menu_button_hover;
				
				GUI.skin.button.onNormal.background = menu_button_hover;
				GUI.skin.button.onHover.background = menu_button_hover;
				GUI.skin.button.onActive.background = menu_button_hover;

				GUI.skin.button.fontSize = font_size + 5;
				
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.main;
				}
				break;
			// Same as the help page, but back returns to login.
			case menu_items.help_login:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				GUI.skin.button.normal.background = left_button_normal;
				GUI.skin.button.hover.background = left_button_hover;
				GUI.skin.button.active.background = left_button_hover;
				
				GUI.skin.button.onNormal.background = left_button_hover;
				GUI.skin.button.onHover.background = left_button_hover;
				GUI.skin.button.onActive.background = left_button_hover;
				if(help_num - 1 >= 0 && GUI.Button(new Rect(105,Y/2 - 100,70,200),"") && !help_inc && !help_dec)
				{
					btn_sound.Play();
					if(help_num - 1 >= 0)
					{
						help_change --;
						help_dec = true;
					}
				}
				
				GUI.skin.button.normal.background = right_button_normal;
				GUI.skin.button.hover.background = right_button_hover;
				GUI.skin.button.active.background = right_button_hover;
				
				GUI.skin.button.onNormal.background = right_button_hover;
				GUI.skin.button.onHover.background = right_button_hover;
				GUI.skin.button.onActive.background = right_button_hover;
				if(help_num + 1 < help_pics.Length && GUI.Button(new Rect(X - 175,Y/2 - 100,70,200),"") && !help_inc && !help_dec)
				{
					btn_sound.Play();
					if(help_num + 1 < help_pics.Length)
					{
						help_change ++;
						help_inc = true;
					}
				}
				
				for(int i = 0; i < help_pics.Length; i ++)
				{
					if(help_num == i)
					{
						GUI.skin.button.normal.background = help_pics[i];
						GUI.skin.button.hover.background = help_pics[i];
						GUI.skin.button.active.background = help_pics[i];
						
						GUI.skin.button.onHover.background = help_pics[i];
						GUI.skin.button.onActive.background = help_pics[i];
						
						if(GUI.Button(new Rect(200, Y / 2 - 290, 625, 580),""))
						{
							btn_sound.Play();
						}
					}
				}
				
				GUI.skin.button.normal.background = menu_button_normal;
				GUI.skin.button.hover.background = menu_button_hover;
				GUI.skin.button.active.background = menu_button_hover;
				
				GUI.skin.button.onNormal.background = menu_button_hover;
				GUI.skin.button.onHover.background = menu_button_hover;
				GUI.skin.button.onActive.background = menu_button_hover;
				
				GUI.skin.button.fontSize = font_size + 5;
				
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.login;
				}
				break;
			case menu_items.about_us:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");

				GUI.skin.box.normal.background = bg_box;
				GUI.skin.box.alignment = TextAnchor.MiddleCenter;
				GUI.skin.box.fontSize = font_size + 4;
				// A 850-wide backing box with the 830-wide bg_about_us picture drawn over it,
				// shifted 5 units right.
				GUI.Box (new Rect (X/2 - 425, Y / 2 - 290, 850, 580), "");
				GUI.skin.box.normal.background = bg_about_us;
				GUI.Box (new Rect (X/2 - 420, Y / 2 - 290, 830, 580), "");
				GUI.skin.box.normal.background = null;

				GUI.skin.label.fontSize = font_size + 4;
				GUI.skin.button.fontSize = font_size + 5;
				
				if(GUI.Button(new Rect(X - 215,Y - 60,200,50),menu_buttons[24]))
				{
					btn_sound.Play();
					page = menu_items.works;
					// The list is fetched only when works is empty; watting_work shows the waiting
					// message and server_connection_work is reset before get_xml runs.
					if(works.Count == 0)
					{
						watting_work = true;
						server_connection_work = false;
						StartCoroutine(get_xml());
					}
				}

			    // fontStyle lives in the shared skin, so it is set back to Normal right after this
			    // button; otherwise every later button would turn bold.
			    GUI.skin.button.fontStyle = FontStyle.Bold;
				if(GUI.Button(new Rect(X/2 - 100,Y - 60,200,50),"TELTAVIO.EXAMPLE"))
				{
					btn_sound.Play();
					Application.OpenURL(@"http://www.teltavio.example");
				}
			    GUI.skin.button.fontStyle = FontStyle.Normal;

				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.main;
				}
				break;
			// Full-size news picture; back returns to login.
			case menu_items.pic_news1:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
								
				// The picture comes from news and the link from script_menu_details.news, so both
				// must hold an entry at news_pic_num.
				GUI.skin.box.normal.background = news[news_pic_num].pic;
				GUI.skin.box.alignment = TextAnchor.MiddleCenter;
				GUI.skin.box.fontSize = font_size + 4;
				GUI.Box (new Rect (50,Y / 2 - 270, 925, 540), "");
				
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.skin.label.normal.background = skin.label.normal.background;
				GUI.skin.label.fontSize = font_size + 4;
				
				GUI.skin.button.fontSize = font_size + 5;
				
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.login;
				}

				// The link button appears only when the item has a non-empty link.
				if(script_menu_details.news[news_pic_num].link != string.Empty)
				{
					if(GUI.Button(new Rect(X - 215,Y - 60,200,50),menu_buttons[31]))
					{
						btn_sound.Play();
						Application.OpenURL(script_menu_details.news[news_pic_num].link);
					}
				}
				
				break;
			case menu_items.pic_news2:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				GUI.skin.box.normal.background = news[news_pic_num].pic;
				GUI.skin.box.alignment = TextAnchor.MiddleCenter;
				GUI.skin.box.fontSize = font_size + 4;
				GUI.Box (new Rect (50,Y / 2 - 270, 925, 540), "");
				
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.skin.label.normal.background = skin.label.normal.background;
				GUI.skin.label.fontSize = font_size + 4;
				
				GUI.skin.button.fontSize = font_size + 5;
				
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.main;
				}
				
				
				if(script_menu_details.news[news_pic_num].link != string.Empty)
				{
					if(GUI.Button(new Rect(X - 215,Y - 60,200,50),menu_buttons[31]))
					{
						btn_sound.Play();
						Application.OpenURL(script_menu_details.news[news_pic_num].link);
					}
				}
				break;
			case menu_items.pic_news3:
				GUI.skin.label.normal.background = bg_profile;
				GUI.Label(new Rect(0,0,X,Y),"");
								
				GUI.skin.box.normal.background = news[news_pic_num].pic;
				GUI.skin.box.alignment = TextAnchor.MiddleCenter;
				GUI.skin.box.fontSize = font_size + 4;
				GUI.Box (new Rect (50,Y / 2 - 270, 925, 540), "");
				
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.skin.label.normal.background = skin.label.normal.background;
				GUI.skin.label.fontSize = font_size + 4;
				
				GUI.skin.button.fontSize = font_size + 5;
				
				if(GUI.Button(new Rect(15,Y - 60,200,50),menu_buttons[7]))
				{
					btn_sound.Play();
					page = menu_items.start;
				}
				
				
				if(script_menu_details.news[news_pic_num].link != string.Empty)
				{
					if(GUI.Button(new Rect(X - 215,Y - 60,200,50),menu_buttons[31]))
					{
						btn_sound.Play();
						Application.OpenURL(script_menu_details.news[news_pic_num].link);
					}
				}
				break;
			case menu_items.loading:
				// Scene loading screen with a shadowed caption and a progress bar.
				GUI.skin.label.normal.background = loading_bg;
				GUI.Label(new Rect(0,0,X,Y),"");
				
				GUI.skin.label.normal.background = null;
				GUI.skin.label.alignment = TextAnchor.UpperRight;
				GUI.skin.label.fontSize = font_size;
				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(new Rect(X/2 - 148,Y - 78,300,25),persian_words[14]);
				GUI.skin.label.normal.textColor = text_color2;
				GUI.Label(new Rect(X/2 - 150,Y - 80,300,25),persian_words[14]);
				
				GUI.skin.label.normal.background = progressbar_texture;

				// async is null until the scene load has started; until then no bar is drawn.
				if(async != null)
				{
					// progress runs from 0 to 1, so the width term runs from 0 to -300 from the
					// anchor at X/2 + 150; for example, 0.5 gives -150.
					GUI.Label(new Rect(X/2 + 150,Y - 45,-(async.progress)*100*3,5),"");

				}
				break;
			}
		}
		else
		{
			// Overlay: full-screen background, a panel, then the box for message_box_num. Each box
			// draws its text twice, black at (+2, +2) under white. The box_messages index often
			// differs from the number, for example 11 uses [12], 28 uses [26], 32 uses [28] and
			// [29].
			if(show_loading == true)
			{
				GUI.skin.box.normal.background = bg_profile;
				GUI.Box(new Rect(0, 0, X, Y), ""); 
			

				GUI.skin.box.normal.background =  bg_box;
				GUI.Box(new Rect(X/2 - 370, 125, 740, 580), ""); 

				GUI.skin.box.normal.background = null;

				
				// Alignment and sizes are set here on every overlay pass, so changes made by one
				// message, such as message 27's right alignment, do not carry into the next.
				GUI.skin.box.alignment = TextAnchor.MiddleCenter;
				GUI.skin.box.fontSize = font_size + 8;
				GUI.skin.button.fontSize = font_size + 4;

				// Message 1 has no button, so nothing in this method closes it.
				if(message_box_num == 1)//timeerrorupdate
				{				
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[0] + "\n");

					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[0] + "\n");
				}
				
				if(message_box_num == 2)//newVersion
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[1] + "\n \n" + box_messages[2]);
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[1] + "\n \n" + box_messages[2]);
					// Message 2's button depends on the page: on main it quits, on servers it
					// closes and returns to main, on login it only closes; on other pages it has
					// no button.
					if( page == menu_items.main)
					{					
						Gui_Button(0,0);
						
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[3]))
						{
							btn_sound.Play();
							Application.Quit();
						}
					}
					else if(page == menu_items.servers)
					{					
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
							page = menu_items.main;
						}
					}
					else if(page == menu_items.login)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				
				// Messages 4, 6, 7, 8 and 15 offer a close button only on the login page; on any
				// other page the box stays with no way to close it from here.
				if(message_box_num == 4)//userorpass
				{	
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[4] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[4] + "\n");
					if(page == menu_items.login)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				if(message_box_num == 6)//userExist
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[6] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[6] + "\n");
					
					if(page == menu_items.login)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				if(message_box_num == 7)//passIncorrect
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[7] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[7] + "\n");
					
					if(page == menu_items.login)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
					
				if(message_box_num == 8)//mailIncorrect
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[8] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[8] + "\n");
					
					if(page == menu_items.login)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				// Message 32 always has a close button, whatever the page.
				if(message_box_num == 32)//best_users
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[28] + "\n \n" + box_messages[29]);
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[28] + "\n \n" + box_messages[29]);
					
					if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
					{
						btn_sound.Play();
						show_loading = false;
						show_progress = false;
					}
				}


				// After a successful registration mail, closing also clears the form and returns
				// to the sign-in view.
				if(message_box_num == 9)//successMail
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[9] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[9] + "\n");
					
					if(page == menu_items.login)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
							stepOneLogin = false;
							signin = true;
							mail = string.Empty;
							mobile_number = string.Empty;
							name = string.Empty;
							pass = string.Empty;
						}
					}
					else
					{
						
					}
				}
				// After a successful login, closing clears the sign-in fields and goes to updates
				// once if show_updates is set, clearing it, and otherwise to main.
				if(message_box_num == 10)//successLogin
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[10] + "\n \n" + box_messages[11] +" "+ script_menu_details.name);
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[10] + "\n \n" + box_messages[11] +" "+ script_menu_details.name);

					if(page == menu_items.login)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
							signin = false;
							mail_sign = string.Empty;
							pass_sign = string.Empty;
							if(show_updates)
							{
								show_updates = false;
								page = menu_items.updates;
							}
							else
							{
								page = menu_items.main;
							}
						}
					}
					else
					{
						
					}
				}
				
				if(message_box_num == 11)//successProfile
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[12] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[12] + "\n");
					
					
					if(page == menu_items.login)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				
				// Messages 12, 14 and 28 can be closed from login or edit_profile, the two pages
				// whose checks raise them.
				if(message_box_num == 12)//incorrectPass
				{				
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[13] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[13] + "\n");
					
					if(page == menu_items.login || page == menu_items.edit_profile)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				
				if(message_box_num == 14)//shortpassword
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[14] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[14] + "\n");
					
					if(page == menu_items.login || page == menu_items.edit_profile)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				
				if(message_box_num == 28)//noEmail
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[26] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[26] + "\n");
					
					if(page == menu_items.login || page == menu_items.edit_profile)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}

				if(message_box_num == 15)//noInput
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[15] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[15] + "\n");
					
					if(page == menu_items.login)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				
				// Messages 16 and 17 come only from the edit_profile password checks, so only that
				// page gets a close button.
				if(message_box_num == 16)//differentPass
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[16] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[16] + "\n");
					
					if(page == menu_items.edit_profile)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				
				if(message_box_num == 17)//samePass
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[17] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[17] + "\n");
					
					
					if(page == menu_items.edit_profile)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				
				// Message 18 can be closed from edit_profile, login or profile.
				if(message_box_num == 18)//fail
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[18] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[18] + "\n");
					
					
					if(page == menu_items.edit_profile || page == menu_items.login || page == menu_items.profile)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
						}
					}
					else
					{
						
					}
				}
				
				// Both password results, 19 and 20, clear the three password fields and drop
				// focus, as the edit page's back button does.
				if(message_box_num == 19)//successPass
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[19] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[19] + "\n");
					
					if(page == menu_items.edit_profile)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
							last_pass = string.Empty;
							new_pass = string.Empty;
							repeat_pass = string.Empty;
							GUI.FocusControl("");
						}
					}
					else
					{
						
					}
				}
				
				if(message_box_num == 20)//failPass
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[20] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[20] + "\n");
					
					if(page == menu_items.edit_profile)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
							last_pass = string.Empty;
							new_pass = string.Empty;
							repeat_pass = string.Empty;
							GUI.FocusControl("");
						}
					}
					else
					{
						
					}
				}
				
				// Uses a font two points smaller than the overlay default for this two-part text,
				// then restores font_size + 8.
				if(message_box_num == 21)//successsendPass
				{					
					GUI.skin.box.fontSize = font_size + 6;
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[21] + "\n \n" + box_messages[22]);
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[21] + "\n \n" + box_messages[22]);
					
					GUI.skin.box.fontSize = font_size + 8;
					
					if(page == menu_items.login)
					{
						if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
						{
							btn_sound.Play();
							show_loading = false;
							show_progress = false;
							pass_remind = false;
							signin = true;
						}
					}
					else
					{
						
					}
				}
				
				// Messages 23 and 24 always have a close button.
				if(message_box_num == 23)//failsendPass
				{		
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[23] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[23] + "\n");
					
					if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
					{
						btn_sound.Play();
						show_loading = false;
						show_progress = false;
					}
				}
				
				if(message_box_num == 24)//logintime
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[24] + "\n \n" + box_messages[25]);
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[24] + "\n \n" + box_messages[25]);
					
					if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
					{
						btn_sound.Play();
						show_loading = false;
						show_progress = false;
					}
				}
				
				// Message 25 takes its text from msg_line1, msg_line2 and btn_text, and its only
				// button quits.
				if(message_box_num == 25)//xmlError
				{				
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), msg_line1+ "\n \n" + msg_line2);
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), msg_line1+ "\n \n" + msg_line2);
					
					
					
					if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_text))
					{
						btn_sound.Play();
						Application.Quit();
					}
				}
	
				// Message 26's button opens url_update and leaves the box open.
				if(message_box_num == 26)//newVersion
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), msg_line1+ "\n \n" + msg_line2);
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), msg_line1+ "\n \n" + msg_line2);
					
					
					
					if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_text))
					{
						btn_sound.Play();					
						Application.OpenURL(url_update);
					}
					
				}
				

				if(message_box_num == 27)//xmlnews
				{			
					// Right alignment for the seven-part list; the box is 720 wide and placed
					// higher (y = 45) to fit it.
					GUI.skin.box.alignment = TextAnchor.MiddleRight;
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 358, 47, 720, 580), persian_words[5] + "\n \n" + persian_words[6] + "\n \n" + persian_words[7] + "\n \n" + persian_words[8] + "\n \n" + persian_words[9] + "\n \n" + persian_words[10] + "\n \n" + persian_words[11]);
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 360, 45, 720, 580), persian_words[5] + "\n \n" + persian_words[6] + "\n \n" + persian_words[7] + "\n \n" + persian_words[8] + "\n \n" + persian_words[9] + "\n \n" + persian_words[10] + "\n \n" + persian_words[11]);
					
					if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
					{
						btn_sound.Play();
						show_loading = false;
						show_progress = false;
					}
				}
				
				if(message_box_num == 30)//outgame
				{				
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[27]);
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[27]);
					
					// Two buttons: quit at X/2 + 40 and close at X/2 - 180, each 140 wide, leaving
					// an 80-unit gap centred on X/2.
					if(GUI.Button(new Rect(X/2 + 40,Y - 250,140,75),btn_words[4]))
					{
						btn_sound.Play();
						Application.Quit();
					}
					
					if(GUI.Button(new Rect(X/2 - 180,Y - 250,140,75),btn_words[5]))
					{
						btn_sound.Play();
						show_loading = false;
						show_progress = false;
					}
				}
				
				if(message_box_num == 31)//leadShow
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[1] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[1] + "\n");
					

					if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
					{
						btn_sound.Play();
						show_loading = false;
						show_progress = false;
					}		
				}
				
				if(message_box_num == 33)//play
				{					
					GUI.skin.box.normal.textColor = Color.black;
					GUI.Box(new Rect(X/2 - 348, 127, 700, 580), box_messages[30] + "\n");
					
					GUI.skin.box.normal.textColor = Color.white;
					GUI.Box(new Rect(X/2 - 350, 125, 700, 580), box_messages[30] + "\n");
					
					if(GUI.Button(new Rect(X/2 - 70,Y - 250,140,75),btn_words[2]))
					{
						btn_sound.Play();
						show_loading = false;
						show_progress = false;
					}
				}


				// Restores the box background from the skin field and the base size after the
				// overlay.
				GUI.skin.box.normal.background = skin.box.normal.background;
				GUI.skin.box.fontSize = font_size;
				
				
				// Four 30-unit squares in a 2 by 2 grid; loading_num 0 to 3 lights top-left,
				// top-right, bottom-right and bottom-left, clockwise, while the others are drawn
				// dimmed through GUI.enabled = false.
				if(show_progress)
				{
					GUI.skin.label.normal.background = scroll_thumb;

					if(loading_num == 0)
					{
						GUI.enabled = true;
					}
					else
					{
						GUI.enabled = false;
					}

					GUI.Label(new Rect(X/2 - 35,Y/2 + 150,30,30),"");

					if(loading_num == 1)
					{
						GUI.enabled = true;
					}
					else
					{
						GUI.enabled = false;
					}

					GUI.Label(new Rect(X/2 + 5,Y/2 + 150,30,30),"");


					if(loading_num == 2)
					{
						GUI.enabled = true;
					}
					else
					{
						GUI.enabled = false;
					}
				
					GUI.Label(new Rect(X/2 + 5,Y/2 + 190,30,30),"");


					if(loading_num == 3)
					{
						GUI.enabled = true;
					}
					else
					{
						GUI.enabled = false;
					}

					GUI.Label(new Rect(X/2 - 35,Y/2 + 190,30,30),"");

					// Re-enabled so the dimming does not carry over to the next pass.
					GUI.enabled = true;
				}
				// Clears the label background used by the squares, so later labels are drawn
				// without it.
				GUI.skin.label.normal.background = null;
				
			}
		}
	}
}
