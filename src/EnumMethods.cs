using System;

namespace Assets.Scripts
{
    public static class EnumMethods
    {
        /// <summary>
        /// Number of members of the enum, a None = -1 member included.
        /// </summary>
        public static int CountEnum<T>()
        {
            return Enum.GetValues(typeof(T)).Length;
        }

        public static T StringToEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
