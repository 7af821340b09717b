/*
 * Tracks which of the four skin colours belong to monsters that are currently appearing or have
 * appeared. RefreshSkinColorsAvailability rebuilds the flags from Character.AllCharacters.
 * SkinColorsAvailableNumber counts the set flags as of the last refresh.
 */
using System.Linq;

namespace Assets.Scripts
{
  public class MonsterColors
  {
    public enum Colors { Universal = -1, Pink, Orange, Green, Yellow }

    public static bool[] SkinColorsAvailability = new bool[4]; // universal color isn't needed

    public static void RefreshSkinColorsAvailability()
    {
      // A new array replaces the old one, so any reference held elsewhere keeps the previous
      // flags.
      SkinColorsAvailability = new bool[] { false, false, false, false };

      for (int i = 0; i < Character.AllCharacters.Count; i++)
      {
        Character character = Character.AllCharacters[i].GetComponent<Character>();

        if (character.CharacterClass == Character.CharacterClasses.Monster)
        {
          if (character.CurrentState == Character.State.Appearing || character.CurrentState == Character.State.Appeared)
          {
            // Colours index the array directly: Pink is 0 and Yellow is 3.
            SkinColorsAvailability[(int)character.SkinColor] = true;
          }
        }
      }
    }

    public static int SkinColorsAvailableNumber()
    {
      return SkinColorsAvailability.Count(t => t == true);
    }
  }
}
