/*
 * Holds a fixed payload as base64 together with an order table and a key; Data returns the bytes
 * rebuilt from these three values by a library helper.
 */
using UnityEngine.Purchasing.Security;
using System;

namespace UnityEngine.Purchasing.Security
{
    public class AppleTangle
    {
        /// <summary>
        /// Converted from base64 once, when the class is initialized; the remaining step runs on
        /// every call to Data.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("w+XB09aA0dbG2JSlpbmw9Ye6uqH1urP1ob2w9aG9sLv1tKWluby2tNDV1lfU2tXlV9Tf11fU1NUxRHzcXsxcCyyeuSDSfvfl1z3N6y2F3AahvbqnvKGs5MPlwdPWgNHWxtiUpZwNo0rmwbB0okEc+NfW1NXUdlfUobyzvLa0obD1t6z1tLus9aW0p6Hz5fHT1oDR3sbIlKWlubD1lrCnodPWgMjb0cPRwf4FvJJBo9wrIb5YV9TV09z/U51TIrax0NTlVCfl/9O3ubD1pqG0u7G0p7H1obCnuKb1tGshpk47B7HaHqya4Q136yytKr4d5VfRbuVX1nZ11tfU19fU1+XY09yyWt1h9SIeefn1uqVj6tTlWWKWGvW0u7H1trCnobyzvLa0oby6u/WlrPW0pqaguLCm9bS2trClobS7trCQq8qZvoVDlFwRobfexVaUUuZfVOXE09aA0d/G35Slpbmw9Zy7tvvkh7C5vLS7trD1urv1ob28pvW2sKcVtuaiIu/S+YM+D9r02w9vpsyaYLyzvLa0oby6u/WUoKG9uqe8oazku7H1trq7sbyhvLq7pvW6s/WgprBg73gh2tvVR95k9MP7oQDp2A63w7Hg9sCewIzIZkEiI0lLGoVvFI2F0+Xa09aAyMbU1CrR0OXW1NQq5cjaSOgm/pz9zx0rG2Bs2wyLyQMe6AzjqhRSgAxyTGznly4NAKRLq3SHVcH+BbySQaPcKyG+WPuVcyKSmKrd/tPU0NDS19TDy72hoaWm7/r6ouDn5OHl5uOPwtjm4OXn5ezn5OHlHMynIIjbAKqKTifw1m+AWpiI2CT/U51TItjU1NDQ1eW35N7l3NPWgGLOaEaX8cf/EtrIY5hJi7YdnlXCubD1nLu2++Tz5fHT1oDR3sbIlKXSOajsVl6G9QbtEWRqT5rfvir+KfWWlOVX1Pfl2NPc/1OdUyLY1NTUQEuv2XGSXo4Bw+LmHhHamBvBvATKRA7LkoU+0DiLrFH4PuN3gpmAOfn1trCnobyzvLa0obD1pbq5vLaspbmw9Zawp6G8s7y2tKG8urv1lKDKUFZQzkzokuInfE6VW/kBZEXHDYxy0NypwpWDxMuhBmJe9u6SdgC6+5VzIpKYqt2L5crT1oDI9tHN5cOqlH1NLAQfs0nxvsQFdm4xzv8Wyqe0tqG8trD1pqG0obC4sLuhpvvl5uOP5bfk3uXc09aA0dPG14CG5MZaplS1E86O3PpHZy2RnSW17UvAIONMmfitYjhZTgkmok4nowei5ZoU+uVUFtPd/tPU0NDS19flVGPPVGbdi+VX1MTT1oDI9dFX1N3lV9TR5aKi+7Slpbmw+7a6uPq0paW5sLa0pbmw9Ye6uqH1lpTly8LY5ePl4efo87L1X+a/IthXGgs+dvoshr+Osa/lV9Sj5dvT1oDI2tTUKtHR1tfU8Tc+BGKlCtqQNPIfJLitODJgwsJ9Cav34B/wAAzaA74Bd/H2xCJ0eWTljTmP0edZvWZayAuwpiqyi7BpfnakR5KGgBR6+pRmLS42pRgzdpnY09z/U51TItjU1NDQ1dZX1NTVidHTxteAhuTG5cTT1oDR38bflKWlhX9fAA8xKQXc0uJloKD0");
        private static int[] order = new int[] { 12,41,14,16,5,27,39,10,30,34,42,50,12,21,45,40,25,34,38,57,50,43,23,50,29,50,58,32,35,42,57,41,59,50,51,43,38,40,44,59,49,52,52,51,46,57,55,48,49,50,55,59,56,59,59,59,58,58,59,59,60 };
        private static int key = 213;
        /// <summary>
        /// Always true here, so Data never takes its null branch.
        /// </summary>
        public static readonly bool IsPopulated = true;

        /// <summary>
        /// Returns the result of passing data, order and key to the static helper on the return
        /// line.
        /// </summary>
        public static byte[] Data()
        {
            if (IsPopulated == false)
                return null;
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
