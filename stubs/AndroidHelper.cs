// Stands in for the Android helper plug-in: the app signature is a hash of this build's assembly name.
using System;
using System.Security.Cryptography;
using System.Text;

public static class AndroidHelper
{
    public static string GetCurrentApplicationSignature()
    {
        string name = typeof(AndroidHelper).Assembly.GetName().Name;
        return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(name)));
    }
}
