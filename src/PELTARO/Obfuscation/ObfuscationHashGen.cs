/*
 * Turns names into short, repeatable strings whose characters come from a configurable Unicode
 * range. Init, or InitWithConfig once from a JSON string, builds the shared static Instance that
 * Translate forwards to, so one of them must run before Translate. GetHash runs SHA-1 over the
 * seed plus the name, cuts the leading bytes into fixed-width bit groups, and maps each group to a
 * character offset from the start code, stepped past reserved codes.
 */
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace PELTARO.Obfuscation
{
    public class ObfuscationHashGen
    {
        public static readonly int[] ReservedCodes = {33, 35, 36, 37, 38, 47, 92, 95, 46/*.*/,  
            0
        };
        SHA1 m_shad1;

        string m_seed;

        char m_unicodeStartInDecimal;

        int m_numbersOfDifferentCharactersToUse;

        /// <summary>
        /// Despite the name, this counts hash bytes read, clamped by the constructor to 6..20 of
        /// SHA-1's 20 output bytes.
        /// </summary>
        int m_numOfHashBitToUse;

        /// <summary>
        /// Set by Init, so InitWithConfig does nothing after any initialization, including a direct
        /// Init call.
        /// </summary>
        static bool m_inited = false;
        public static ObfuscationHashGen Instance;

        public static void InitWithConfig(){
            if(m_inited)return;
            string config = PELTAROCommonConfigDatabaseRuntime.GetString("Obfuscation","Config");
            // With no config nothing is built, and Instance stays null for later Translate calls.
            if(string.IsNullOrEmpty(config)){
                UnityEngine.Debug.LogError("Config Data Error");
                return;
            }
            // Keys A to D give the seed, hash byte count, start code and bits per character, in
            // Init's argument order; a missing numeric key makes the parse throw.
            Hashtable ht = Newtonsoft.Json.JsonConvert.DeserializeObject<Hashtable>(config);
            string seed = ht["A"] as string;
            int digit1 = int.Parse(ht["B"].ToString());
            int digit2 = int.Parse(ht["C"].ToString());
            int digit3 = int.Parse(ht["D"].ToString());
            UnityEngine.Debug.Log(digit1 + " " + digit2 + " " + digit3);
            Init(seed,digit1,digit2,digit3);
        }
        //种子 多少位哈希有用的 ( 大于等于6位 小于等于20位 ) ,启始Unicode ,Unicode区域大小
        public static void Init(string seed, int numberOfHashBitsToUse, int unicodeStartInDecimal,int numberOfDifferentCharactersAsPowerOfTwo)
        {
            Instance = new ObfuscationHashGen(seed, numberOfHashBitsToUse, unicodeStartInDecimal,numberOfDifferentCharactersAsPowerOfTwo);
            m_inited = true;
        }
        public static string Translate(string name)
        {
            return Instance.GetHash(name);
        }

        //种子编码
        public ObfuscationHashGen(string seed, int numberOfHashBitsToUse, int unicodeStartInDecimal, int numberOfDifferentCharactersAsPowerOfTwo)
        {
            m_shad1 = SHA1.Create();
            m_numOfHashBitToUse = Mathf.Max(6, Mathf.Min(20, numberOfHashBitsToUse));
            m_seed = seed;
            m_unicodeStartInDecimal = (char)unicodeStartInDecimal;
            int u = numberOfDifferentCharactersAsPowerOfTwo;
            // The alphabet size is 2 to the given power, so GetHash can get a whole bit width back
            // from it; for example, 4 gives 16 characters of 4 bits each.
            m_numbersOfDifferentCharactersToUse = (int)Mathf.Pow(2, u);
        }
        public string GetHash(string str)
        {
            // The seed is put in front so the same name hashes differently under another seed.
            byte[] stringBytes = Encoding.UTF32.GetBytes(m_seed + str);
            stringBytes = m_shad1.ComputeHash(stringBytes);
            StringBuilder sbResult = new StringBuilder();

            int bitsPerCharacter = (int)Mathf.Log(m_numbersOfDifferentCharactersToUse, 2);
            int bitsThatCanBeUsed = bitsPerCharacter;
            int resultCounter = 0;
            for (int i = 0; i < m_numOfHashBitToUse; i++)
            {
                // Each byte is read lowest bits first, taking as many bits as the current
                // character still needs, so one group can span two bytes.
                for (int bitsUsedInByte = 8; bitsUsedInByte > 0; )
                {
                    // A group is written only when the next slice starts, after all its bits are
                    // in.
                    if (bitsThatCanBeUsed == 0)
                    {
                        sbResult.Append(MapToChar(m_unicodeStartInDecimal + resultCounter));
                        resultCounter = 0; bitsThatCanBeUsed = bitsPerCharacter;
                    }
                    int currentNumOfBitsToUse = Mathf.Min(bitsUsedInByte, bitsThatCanBeUsed);
                    int bitMask = (int)Mathf.Pow(2, currentNumOfBitsToUse);
                    // With 4 bits per character, byte 0xB3 first adds 3 and yields start+3, then
                    // after the shift adds 11 for start+11.
                    resultCounter += stringBytes[i] % bitMask;
                    // Shifting left by the bits still missing puts earlier bits above later ones,
                    // so the first slice taken ends up most significant.
                    bitsThatCanBeUsed -= currentNumOfBitsToUse; resultCounter <<= bitsThatCanBeUsed;
                    bitsUsedInByte -= currentNumOfBitsToUse; stringBytes[i] >>= currentNumOfBitsToUse;
                }
            }
            return sbResult.ToString();
        }
        protected char MapToChar(int idx)
        {
            return ShiftPastReserved(idx,m_unicodeStartInDecimal);
        }
        public static char ShiftPastReserved(int idx,int unicodeStartInDecimal){
            int blackCount = 0;
            foreach(int black in ReservedCodes){
                // A reserved code counts only if it is at or above the range start and the index,
                // already raised by earlier hits, has reached it; for example, start 33 with index
                // 33 hits 33 once and gives 34.
                if(idx+blackCount>=black&&unicodeStartInDecimal<=black){
                    blackCount += 1;
                }
            }
            return (char)(idx + blackCount);
        }
    }
}
