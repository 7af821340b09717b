/*
 * Holds the game's sound clip sets and plays them through four audio sources chosen by priority,
 * with one volume setting applied to all four. Awake publishes the instance as the static Library
 * so the clip arrays are reachable anywhere, and Start applies the saved volume.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
	public class Sounds : MonoBehaviour
	{
		const string SoundsFolderPrefix = "Sounds/";
		public enum SoundPriority { Minor, Standard, Important, Critical };

		public AudioClip[] ButtonPressHard, ButtonPressSoft;

		public AudioClip[] EffectBuyIap, EffectThrowItem, EffectAddCoins, EffectAddTreasures, EffectCoinsCollected, EffectHeartsBreak, EffectHeartsRestore, EffectAddGold;
		public AudioClip[] MonsterSwallowItem, MonsterHappyLeaving, MonsterSadLeaving, MonsterAppearing, MonsterOpenMouth, MonsterHappyCloseMouth, MonsterSadCloseMouth;
		public AudioClip[] TreasuryStunnedSwallow, TreasuryEnable, TreasuryDisable, TreasuryAppearing, TreasuryLeaving;
		public AudioClip[] TrashOpen, TrashClose, TrashSwallow;

		const float SoundVolumeMultiplier = 1f;

		public static Sounds Library;

		public void Awake()
		{
			Library = this;
		}

		public void Start()
		{
			ChangeVolume();
		}
		/// <summary>
		/// Volume is the saved volume when sounds are enabled and zero otherwise, set alike on
		/// every priority source.
		/// </summary>
		public static void ChangeVolume()
		{
			float vol =  (Main.PlayerState.SoundsEnabled == true ? 1 : 0) * SoundVolumeMultiplier * Main.PlayerState.SoundsVolume; //settings
			Main.SoundSourceMinor.volume = vol;
			Main.SoundSourceStandard.volume = vol;
			Main.SoundSourceImportant.volume = vol;
			Main.SoundSourceCritical.volume = vol;
		}

		public static void ResetSound()
		{
		}

		/// <summary>
		/// Each priority has its own source, and PlayOneShot lets clips overlap on it.
		/// </summary>
		public static void PlaySound(AudioClip clip, SoundPriority priority)
		{
			switch (priority)
			{
				case SoundPriority.Minor: Main.SoundSourceMinor.PlayOneShot(clip); break;
				case SoundPriority.Standard: Main.SoundSourceStandard.PlayOneShot(clip); break;
				case SoundPriority.Important: Main.SoundSourceImportant.PlayOneShot(clip); break;
				case SoundPriority.Critical: Main.SoundSourceCritical.PlayOneShot(clip); break;
			}
		}
		/// <summary>
		/// Random.Range with integers excludes the maximum, so any index from 0 to Length - 1 can
		/// be chosen; an empty array only logs.
		/// </summary>
		public static void PlaySound(AudioClip[] clipArray, SoundPriority priority)
		{
			if (clipArray.Length > 0)
				PlaySound(clipArray[UnityEngine.Random.Range(0, clipArray.Length)], priority);
			else
				DebugGame.Log("No sounds in clip array. Better record some :)", false);
		}
	}
}
