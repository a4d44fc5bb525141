using System.Security.Cryptography;
using System.Text;

//The hash that the score server checks: the lowercase hex MD5 of the string's UTF-8 bytes

public class MD5Script
{
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hashBytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt));
		string hashString = "";
		for(int i = 0; i < hashBytes.Length; i++)
			hashString += hashBytes[i].ToString("x2");
		return hashString;
	}
}
