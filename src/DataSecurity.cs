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
        return Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
    }

    public string GenerateSDHash(string json, string salt)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + json)));
    }
}
