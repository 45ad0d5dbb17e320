using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Salt and hash for the save file: the same json and salt always give the same hash.
/// </summary>
public class DataSecurity
{
    public string GenerateUserSalt()
    {
        byte[] bytes = new byte[16];
        RandomNumberGenerator.Create().GetBytes(bytes);
        return BitConverter.ToString(bytes).Replace("-", "");
    }

    public string GenerateSDHash(string json, string salt)
    {
        return BitConverter.ToString(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(salt + json))).Replace("-", "");
    }
}
