/*
 * Encrypts UTF-8 text to Base64 with Rijndael and decrypts it back. Each call makes its own
 * RijndaelManaged, keyed by the UTF-8 bytes of strKey and using the shared _iv, so decrypting
 * needs the same key string.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class AES
{	
	private static byte [] _iv = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }; 
	
	public static string AESEncrypt( string plainText, string strKey) { 
		SymmetricAlgorithm mCSP = new RijndaelManaged(); 
		byte[] toEncryptArray = Encoding.UTF8.GetBytes(plainText);
		// strKey must give 16, 24 or 32 UTF-8 bytes, or setting Key throws.
		mCSP.Key = Encoding.UTF8.GetBytes(strKey); 
		mCSP.IV = _iv; 
		MemoryStream ms = new MemoryStream ();
		CryptoStream cs = new CryptoStream(ms, mCSP.CreateEncryptor(), CryptoStreamMode.Write);
		cs.Write(toEncryptArray, 0, toEncryptArray.Length);
		cs.FlushFinalBlock();
		byte[] ret = ms.ToArray ();
		cs.Close ();
		ms.Close ();
		return System.Convert.ToBase64String(ret); 
	}  
	
	
	public static string AESDecrypt( string encryptString, string strKey) 
	{
		byte[] inputByteArray = System.Convert.FromBase64String(encryptString);
		SymmetricAlgorithm mCSP = new RijndaelManaged ();  
		mCSP.Key = Encoding.UTF8.GetBytes(strKey); 
		mCSP.IV = _iv; 
		// Plaintext never outgrows its ciphertext, so this buffer fits it, and the unused tail
		// stays zero.
		byte[] ret = new byte[inputByteArray.Length]; 
		
		MemoryStream ms = new MemoryStream (inputByteArray);  
		CryptoStream cs = new CryptoStream (ms, mCSP.CreateDecryptor(), CryptoStreamMode.Read);  
		cs.CopyTo (new MemoryStream (ret));
		cs.Close ();  
		ms.Close ();  
		// The text is cut at the first zero byte, which drops that zero tail.
		int count = 0;
		foreach (byte c in ret) {
			if(c == '\0'){
				break;
			}
			count++;		
		}
		byte[] toDestory = new byte[count];
		for(int i = 0;i < count;i ++){
			toDestory[i] = ret[i];
		}
		return Encoding.UTF8.GetString(toDestory); 
		
	} 
}
