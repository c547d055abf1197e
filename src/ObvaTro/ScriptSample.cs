/*
 * On start, encrypts a fixed string with AesEncryptor, logs it, decrypts it back and logs the
 * result.
 */
using UnityEngine;

namespace ObvaTro
{
    public class ScriptSample : MonoBehaviour
    {

        void Start()
        {
            string inpText = "I love you... ";
            string encText = AesEncryptor.Encrypt(inpText);
            Debug.Log("encText = " + encText);

            string decText = AesEncryptor.DecryptString(encText);
            Debug.Log("decText = " + decText);
        }

        void Update()
        {

        }
    }
}
