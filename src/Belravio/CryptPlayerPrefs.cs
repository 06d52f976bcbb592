/*
 * Stores typed values in Unity's PlayerPrefs with both the key and the value encrypted by
 * AesCryptography and Base64-encoded, so every entry is saved as a string. Each setter turns its
 * value into bytes (UTF-8 text, BitConverter bytes, or a length-prefixed block for arrays),
 * encrypts them, and writes them under the name GetEncryptBase64Key derives from the plain key.
 * The matching getter rebuilds that name, then decrypts and decodes the bytes. Bools and bool
 * arrays go through the int and int-array paths as 1 or 0, so a value must be read back with the
 * getter for the type it was written as.
 */
using System;
using System.Text;
using UnityEngine;

namespace Belravio
{
		public static class CryptPlayerPrefs
		{
				//暗号鍵
				private const string CryptKey = "YOUR_32_CHARACTER_CRYPT_KEY_HERE";

				//初期化ベクトル
				private const string CryptIV = "YOUR_IV_16_CHARS";

				#region string

				public static void SetString(string key, string value)
				{
						var encrypt = AesCryptography.Encrypt (Encoding.UTF8.GetBytes (value), CryptKey, CryptIV);
						var encryptBase64 = Convert.ToBase64String (encrypt);
                        PlayerPrefs.SetString (GetEncryptBase64Key (key), encryptBase64);
                }

				public static string GetString(string key, string defaultValue = "")
				{
						// A missing entry comes back as defaultValue itself, which the next check
						// returns without decrypting.
						var encryptBase64 = PlayerPrefs.GetString (GetEncryptBase64Key (key), defaultValue);
						if (encryptBase64 == defaultValue)
						{
								return defaultValue;
						}
						var encrypt = Convert.FromBase64String (encryptBase64);
						var decrypt = AesCryptography.Decrypt (encrypt, CryptKey, CryptIV);
						// Trailing NUL characters are cut from the decoded text before it is
						// returned.
						return Encoding.UTF8.GetString (decrypt).TrimEnd ('\0');
				}

				#endregion

				#region int

				public static void SetInt(string key, int value)
				{
						var encrypt = AesCryptography.Encrypt (BitConverter.GetBytes (value), CryptKey, CryptIV);
						var encryptBase64 = Convert.ToBase64String (encrypt);
                        PlayerPrefs.SetString (GetEncryptBase64Key (key), encryptBase64);
                }

				public static int GetInt(string key, int defaultValue = 0)
				{
						var base64Key = GetEncryptBase64Key (key);
						// Unlike GetString, a missing entry is detected as an empty string, and
						// defaultValue is never passed to PlayerPrefs.
						var encryptBase64 = PlayerPrefs.GetString (base64Key);
						if(encryptBase64 == string.Empty)
						{
								return defaultValue;
						}
						var encrypt = Convert.FromBase64String (encryptBase64);
						var decrypt = AesCryptography.Decrypt (encrypt, CryptKey, CryptIV);
						// Only the first four decrypted bytes are read as the int.
						return BitConverter.ToInt32 (decrypt, 0);
				}

				#endregion

				#region float

				public static void SetFloat(string key, float value)
				{
						var encrypt = AesCryptography.Encrypt (BitConverter.GetBytes (value), CryptKey, CryptIV);
						var encryptBase64 = Convert.ToBase64String (encrypt);
                        PlayerPrefs.SetString (GetEncryptBase64Key (key), encryptBase64);
                }

				public static float GetFloat(string key, float defaultValue = 0)
				{
						var encryptBase64 = PlayerPrefs.GetString (GetEncryptBase64Key (key));
						if(encryptBase64 == string.Empty)
						{
								return defaultValue;
						}
						var encrypt = Convert.FromBase64String (encryptBase64);
						var decrypt = AesCryptography.Decrypt (encrypt, CryptKey, CryptIV);
						return BitConverter.ToSingle (decrypt, 0);
				}

				#endregion

				#region bool

				public static void SetBool(string key, bool value)
				{
						// True is stored as 1 and false as 0 through SetInt.
						var intValue = value ? 1 : 0;
						SetInt (key, intValue);
				}

				public static bool GetBool(string key, bool defaultValue = false)
				{
						var intValue = GetInt (key, defaultValue ? 1 : 0);
						// Any stored int other than 1 reads as false.
						return intValue == 1;
				}

				#endregion

				#region intArray

				public static void SetIntArray(string key, int[] value)
				{
						//配列の長さを記憶
                        int[] ints = new int[value.Length + 1];
                        // Slot 0 holds the length and the values follow. For example, {7, 9}
                        // becomes {2, 7, 9}, which is 12 bytes after the copy below.
                        Array.Copy (value, 0, ints, 1, value.Length);
                        ints[0] = value.Length;

						byte[] bytes = new byte[ints.Length * 4];
						// BlockCopy copies the ints' raw bytes in the machine's byte order, the
						// same order BitConverter.ToInt32 uses when GetIntArray reads them back.
						Buffer.BlockCopy (ints, 0, bytes, 0, bytes.Length);

						var encrypt = AesCryptography.Encrypt (bytes, CryptKey, CryptIV);
						var encryptBase64 = Convert.ToBase64String (encrypt);
                        PlayerPrefs.SetString (GetEncryptBase64Key (key), encryptBase64);
                }

				public static int[] GetIntArray(string key, int defaultSize = 0, int defaultValue = 0)
				{
						var encryptBase64 = PlayerPrefs.GetString (GetEncryptBase64Key (key));
						// With no entry, a new array of defaultSize elements, each set to
						// defaultValue, is returned, so defaultSize 0 gives an empty array.
						if (encryptBase64 == string.Empty)
						{
								int[] defaultValues = new int[defaultSize];
								for (int i = 0; i < defaultValues.Length; i++)
								{
										defaultValues[i] = defaultValue;
								}
								return defaultValues;
						}
						var encrypt = Convert.FromBase64String (encryptBase64);
						var decrypt = AesCryptography.Decrypt (encrypt, CryptKey, CryptIV);

						// The decrypted bytes are cut into whole 4-byte ints, and any bytes left
						// past a multiple of four are ignored.
						int[] ints = new int[decrypt.Length / 4];
						int index = 0;
						for (int i = 0; i < ints.Length; i++)
						{
								var bytes = new byte[4];
								for (int j = 0; j < 4; j++)
								{
										bytes[j] = decrypt[index + j];
								}
								index += 4;
								ints[i] = BitConverter.ToInt32 (bytes, 0);
						}

						//配列の長さを取得
						int arraySize = ints[0];
						// The length from slot 0 decides how many of the following ints are
						// returned, and later slots are dropped; for {2, 7, 9} the result is {7,
						// 9}.
						int[] arrayInt = new int[arraySize];
						Array.Copy (ints, 1, arrayInt, 0, arrayInt.Length);

						return arrayInt;
				}

				#endregion

				#region floatArray

				public static void SetFloatArray(string key, float[] value)
				{
						//配列の長さを記憶
						float[] floats = new float[value.Length + 1];
						Array.Copy (value, 0, floats, 1, value.Length);
						// The length is kept as a float in slot 0 and turned back into a count
						// with an int cast when read.
						floats[0] = value.Length;

						byte[] bytes = new byte[floats.Length * 4];
						Buffer.BlockCopy (floats, 0, bytes, 0, bytes.Length);

						var encrypt = AesCryptography.Encrypt (bytes, CryptKey, CryptIV);
						var encryptBase64 = Convert.ToBase64String (encrypt);
                        PlayerPrefs.SetString (GetEncryptBase64Key (key), encryptBase64);
                }

				public static float[] GetFloatArray(string key, int defaultSize = 0, float defaultValue = 0)
				{
						var encryptBase64 = PlayerPrefs.GetString (GetEncryptBase64Key (key));
						if (encryptBase64 == string.Empty)
						{
								float[] defaultValues = new float[defaultSize];
								for (int i = 0; i < defaultValues.Length; i++)
								{
										defaultValues[i] = defaultValue;
								}
								return defaultValues;
						}
						var encrypt = Convert.FromBase64String (encryptBase64);
						var decrypt = AesCryptography.Decrypt (encrypt, CryptKey, CryptIV);

						float[] floats = new float[decrypt.Length / 4];
						int index = 0;
						for (int i = 0; i < floats.Length; i++)
						{
								var bytes = new byte[4];
								for (int j = 0; j < 4; j++)
								{
										bytes[j] = decrypt[index + j];
								}
								index += 4;
								floats[i] = BitConverter.ToSingle (bytes, 0);
						}

						//配列の長さを取得
						int arraySize = (int)floats[0];
						float[] arrayfloat= new float[arraySize];
						Array.Copy (floats, 1, arrayfloat, 0, arrayfloat.Length);

						return arrayfloat;
				}

				#endregion

				#region boolArray

				public static void SetBoolArray(string key, bool[] value)
				{
						// Each bool becomes 1 or 0 so the array can be saved through SetIntArray
						// with its length prefix.
						int[] intValues = new int[value.Length];
						for (int i = 0; i < intValues.Length; i++)
						{
								intValues[i] = value[i] ? 1 : 0;
						}
						SetIntArray (key, intValues);
				}

				public static bool[] GetBoolArray(string key, int defaultSize = 0, bool defaultValue = false)
				{
						// The default bool is passed on as 1 or 0, so a missing entry still gives
						// defaultSize copies of defaultValue.
						var intArray = GetIntArray (key, defaultSize, defaultValue ? 1 : 0);
						bool[] boolArray = new bool[intArray.Length];
						for(int i = 0; i < intArray.Length; i++)
						{
								boolArray[i] = intArray[i] == 1;
						}
						return boolArray;
				}

				#endregion

				/// <summary>
				/// Setters, getters and DeleteKey all call this, so an entry is found again only
				/// because the same key text leads to the same name on each call.
				/// </summary>
				private static string GetEncryptBase64Key(string key)
				{
						var keyEncrypt = AesCryptography.Encrypt (Encoding.UTF8.GetBytes (key), CryptKey, CryptIV);
						var keyEncryptBase64 = Convert.ToBase64String (keyEncrypt);
						return keyEncryptBase64;
				}

				public static void DeleteKey(string key)
				{
						// The entry is removed under its encrypted name, so this needs the same
						// plain key that was used when saving.
						PlayerPrefs.DeleteKey (GetEncryptBase64Key (key));
				}
		}
}
