using System;

namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        private static byte[] data =System.Convert.FromBase64String("ksmQgZL+zPP0dpHaHwGTTnjmfRDifK08uiai24MDTgtLX7/Ee3ZwyKdAhgyatqmFhIvKYLG7Fv+EiFJgdvAFdpZD4AgOwniCNvpSX6S+WhZ7+Pb5yXv48/t7+Pj5W0zwx1Ss+iNmENuJpL+FM6fMEBnCqLd0sa6kr9IpEY1yOfupZZUwcky1xnSJfRCICNN/B3KnfyTX6/xwFsIC5+/Be8l7+NvJ9P/w03+xfw70+Pj4/Pn6rBJdYTpFbXwRA8cTEkdZ9vW++7cV1tsskEfexwJlQVyZC9qY/4uy7G7TbVOQ2nMDcS7cTv80/hdtaazeesADiwvaRhincShrXVXfYyzgVTPjZwAhRoyAruMbjBJc9twRHCSL2UFmwujzh3R3bvv6+Pn4");
        private static int[] order = new int[] { 5,13,12,11,13,13,7,10,13,9,13,13,12,13,14 };
        private static int key = 249;

        public static readonly bool IsPopulated = true;

        public static byte[] Data() {
        	// IsPopulated is a readonly true, so this null return is not reached.
        	if (IsPopulated == false)
        		return null;
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
