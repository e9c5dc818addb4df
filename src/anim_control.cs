/*
 * Cross-fades named character animations, with grenade, knife and jump actions each setting a lock
 * that makes anim_play ignore ordinary requests. Each lock is cleared by its own coroutine.
 * Grenade and jump clear after a fixed countdown in seconds. Knife clears once its clip stops
 * playing or after the shorter countdown that stop_knife starts. When the jump lock clears, the
 * character returns to the stay_ready clip.
 */
using UnityEngine;
using System.Collections;

public class anim_control : MonoBehaviour {
	
	
	//==========Stop Animations==================
	bool stop_anim_grenade=false;
	bool stop_anim_knife=false;
	bool stop_anim_jump=false;
	float stop_timerGrenade=0;
	float stop_timerKnife=0;
	float stop_timerJump=0;
	public float grenadeAnimSpeed =1;
	float stop_timerGrenadeAmount=1;
	float stop_timerKnifeAmount=0.5f;
	float stop_timerJumpAmount=1;
	//============================================
	
	public network_management script_network;
	public weapons_network script_weapon;
	
	
	public void anim_play( string anim_name , float fade_speed)
	{
		// Any active lock drops the request entirely; it is not queued for later.
		if(!stop_anim_grenade  && !stop_anim_knife && !stop_anim_jump)
		{
			animation.clip = animation[anim_name].clip;
			animation.CrossFade(anim_name,fade_speed);
		}
	}
	public void grenade_anim(string anim_name,float fade_speed,float anim_speed)
	{
		animation.clip = animation[anim_name].clip;
		// Playback speed comes from grenadeAnimSpeed, not the anim_speed argument.
		animation[anim_name].speed = grenadeAnimSpeed;
		animation[anim_name].wrapMode = WrapMode.Loop;
		animation.CrossFade(anim_name, fade_speed);
		stop_anim_grenade=true;
		stop_timerGrenade=stop_timerGrenadeAmount;
		StartCoroutine(anim_grenade(anim_name));
		
	}
	public void knife_anim(string anim_name,float fade_speed,float anim_speed)
	{
		animation.clip = animation[anim_name].clip;
		animation[anim_name].speed = anim_speed;
		animation[anim_name].wrapMode = WrapMode.Loop;
		animation.CrossFade(anim_name, fade_speed);
		stop_anim_knife=true;
		StartCoroutine(anim_knife(anim_name));
		
	}
	
	public void stop_knife(string anim_name)
	{
		stop_timerKnife=stop_timerKnifeAmount;
		StartCoroutine(stopping_knife()) ;	
	}
	
	public void jump()
	{
		animation.clip = animation["jump"].clip;
		animation["jump"].wrapMode = WrapMode.Loop;
		animation["jump"].speed = 1.5f;
		animation.CrossFade("jump",0.1f);
		// Repeated jumps restart the clip, but only the first sets the one-second lock, so later
		// calls neither extend the timer nor start a second coroutine.
		if(!stop_anim_jump)
		{
			stop_anim_jump=true;
			stop_timerJump=stop_timerJumpAmount;
			StartCoroutine(anim_jump());
		}
		
	}
	
	
	//============Stop Animations=======
		IEnumerator anim_jump()
	{
		while(stop_timerJump > 0)
		{
			stop_timerJump-=Time.deltaTime;
			yield return null;
		}
		// The flag is cleared before anim_play so that the jump lock does not block the return to
		// stay_ready, though an active grenade or knife lock still can.
		stop_anim_jump=false;
		StopCoroutine("anim_jump");
		anim_play("stay_ready",0.2f);
	}	
	
	IEnumerator anim_grenade(string anim_name)
	{
		while(stop_timerGrenade > 0)
		{
			stop_timerGrenade-=Time.deltaTime;
			yield return null;
		}
		stop_anim_grenade=false;
		StopCoroutine("anim_grenade");
	}
	IEnumerator anim_knife(string anim_name)
	{
		
		while(animation.IsPlaying(anim_name))
		{
			yield return null;
		}
		stop_anim_knife=false;
		StopCoroutine("anim_knife");
	}
	IEnumerator stopping_knife()
  	{
      	while (stop_timerKnife>0)
		{
			stop_timerKnife-=Time.deltaTime;
       		yield return null;
     	}
     	stop_anim_knife=false;
      	StopCoroutine("stopping_knife");
	} 
	
}
