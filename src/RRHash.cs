using System;

/// <summary>
/// Contents of hesh.json: the hash of sd.json and the salt it was made with.
/// </summary>
[Serializable]
public class RRHash
{
    public string hashBrown;
    public string saltPack;

    public RRHash()
    {

    }

    public RRHash(RRHash other)
    {
        hashBrown = other.hashBrown;
        saltPack = other.saltPack;
    }

    public void Setup(string hash, string salt)
    {
        hashBrown = hash;
        saltPack = salt;
    }
}
