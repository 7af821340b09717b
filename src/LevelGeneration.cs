/*
 * Manages which character slots are active during a level and when new ones appear.
 * GenerateNewLevel clears every slot in Character.AllCharacters and, outside the tutorial, fills
 * slots 6 and 7 with Trash. GenerationUpdate then tops up Monsters to the level minimum, adds one
 * more whenever the static SpawnCooldown has run out, and adds a Treasury when treasures are
 * waiting. Every Monster spawn restarts SpawnCooldown, which is the state GenerationUpdate and the
 * spawn helpers share.
 */
using UnityEngine;
using Random = UnityEngine.Random;
namespace Assets.Scripts
{
	class LevelGeneration : MonoBehaviour
	{
		//─────────────────────────────────────────────────────────────────────────
		public static float SpawnCooldown = 0;
		/// <summary>
		/// Scaled by Level.Features.SpawnCooldown, so a factor of 0.02 gives a cooldown of 5.
		/// </summary>
		private const float MaxSpawnCooldownConst = 250f;

		//─────────────────────────────────────────────────────────────────────────
		public static void GenerateNewLevel()
		{
			SpawnCooldown = 0f;

			foreach (GameObject characterObject in Character.AllCharacters)
			{
				characterObject.GetComponent<Character>().RemoveCharacter();
			}

			Character.SetFoodBarScaleForAllCharacters();

			if (!Level.CurrentLevelIsTutorial())
			{
				// Fixed slots 6 and 7 hold the two Trash characters; they are spawned without
				// touching SpawnCooldown.
				Character.AllCharacters[6].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Trash, MonsterColors.Colors.Universal);
				Character.AllCharacters[7].GetComponent<Character>().SpawnCharacter(Character.CharacterClasses.Trash, MonsterColors.Colors.Universal);
			}

			Gameplay.ChangeSushiHintsVisibility();
		}

		//─────────────────────────────────────────────────────────────────────────
		public static void SetSpawnCooldown(float newCooldown)
		{
			SpawnCooldown = newCooldown;
		}

		//─────────────────────────────────────────────────────────────────────────
		public static void GenerationUpdate()
		{
			int charactersToSpawn = 0;

			if (SpawnCooldown > 0)
			{
				// Scaled by game speed, so at double speed the cooldown runs out in half the real
				// time.
				SpawnCooldown -= GameTime.CurrentGameSpeed * Time.deltaTime;
				if (SpawnCooldown <= 0)
				{
					SpawnCooldown = 0f;
				}
			}

			if (Character.NumberOfAliveCharacters < Level.Features.MinMonstersNumber)
			{
				// Example: minimum 3 with 1 alive gives 2 spawns in this call.
				charactersToSpawn = Level.Features.MinMonstersNumber - Character.NumberOfAliveCharacters;
			}

			for (int i = 0; i < charactersToSpawn; i++)
			{
				// The alive count is read again on each pass, so slot 1 is used only while no
				// character counts as alive.
				SpawnNewCharacterInRandomPlace(Character.CharacterClasses.Monster, Character.NumberOfAliveCharacters == 0);
			}

			// Each Monster spawn above resets SpawnCooldown, so after filling up to the minimum
			// this extra spawn waits for the next expiry.
			if (Character.NumberOfAliveCharacters < Level.Features.MaxMonstersNumber && SpawnCooldown <= 0)
			{
				SpawnNewCharacterInRandomPlace(Character.CharacterClasses.Monster, false);
			}

			// A Treasury appears only when treasures exist, fewer than 6 characters are alive,
			// none is already alive, and the debug switch allows it.
			if (FoodSnakeScript.NumberOfTreasures > 0 && Character.NumberOfAliveCharacters < 6 && Character.NumberOfAliveTreasuries == 0 && !DebugGame.DisableAutoSpawningTreasuries)
			{
				SpawnNewCharacterInRandomPlace(Character.CharacterClasses.Treasury, false);
			}
		}

		//─────────────────────────────────────────────────────────────────────────
		private static void SpawnNewCharacterInRandomPlace(Character.CharacterClasses characterClass, bool spawnFirstCharacter)
		{
			if (spawnFirstCharacter)
			{
				SpawnCharacter(Character.AllCharacters[1].GetComponent<Character>(), characterClass);
				return;
			}

			// Six alive characters is the cap; below it, random slots are drawn until a free
			// common slot turns up, so at least one must exist.
			if (Character.NumberOfAliveCharacters < 6)
			{
				while (true)
				{
					int randomNumber = Random.Range(0, Character.AllCharacters.Count);
					Character character = Character.AllCharacters[randomNumber].GetComponent<Character>();
					if (character.DoesNotExist() && character.IsCommonCharacter())
					{
						SpawnCharacter(character, characterClass);
						break;
					}
				}
			}
			else
				DebugGame.LogError("Can't spawn new character: limit is reached", false);
		}

		//─────────────────────────────────────────────────────────────────────────
		private static void SpawnCharacter(Character character, Character.CharacterClasses characterClass)
		{
			character.SpawnCharacter(characterClass, MonsterColors.Colors.Universal);

			// Only Monsters restart the cooldown; Treasury and Trash spawns leave it unchanged.
			if (characterClass == Character.CharacterClasses.Monster)
			{
				SpawnCooldown = MaxSpawnCooldownConst * Level.Features.SpawnCooldown;
			}
		}
	}
}
