// Stand-in for the studio's shared library DorritoLib, which is not to be had: the cipher, the
// save path, the object pool and the fly-to-target particle that the game calls.
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace DorritoLib
{
    // AES-GCM with a key fixed in code; text out is base64 of nonce (12), tag (16), cipher text.
    public class Encryptor
    {
        static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("DorritoLib.Encryptor"));

        public string Encrypt(string text)
        {
            byte[] plain = Encoding.UTF8.GetBytes(text), data = new byte[28 + plain.Length];
            RandomNumberGenerator.Fill(data.AsSpan(0, 12));
            using (var aes = new AesGcm(Key, 16))
                aes.Encrypt(data.AsSpan(0, 12), plain, data.AsSpan(28), data.AsSpan(12, 16));
            return Convert.ToBase64String(data);
        }

        public string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text), plain = new byte[data.Length - 28];
            using (var aes = new AesGcm(Key, 16))
                aes.Decrypt(data.AsSpan(0, 12), data.AsSpan(28), data.AsSpan(12, 16), plain);
            return Encoding.UTF8.GetString(plain);
        }
    }

    public static class SaveLoad
    {
        public static string GetPersistentDataPath() => Application.persistentDataPath;
    }
}

namespace DorritoLib.Core
{
    public class PoolManager : MonoBehaviour
    {
        public T GetPooledComponent<T>() where T : Component
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i).gameObject;
                var pooled = child.GetComponent<T>();
                if (!child.activeSelf && pooled != null)
                {
                    child.SetActive(true);
                    return pooled;
                }
            }
            var obj = new GameObject(typeof(T).Name);
            obj.transform.SetParent(transform, false);
            return obj.AddComponent<T>();
        }
    }
}

namespace DorritoLib.Toast
{
    public class SlerpParticle : MonoBehaviour
    {
        public void SlerpParticlesToUI(Vector3 from, Vector3 to, float time, Animator animator, string trigger, bool returnToPool, Action callback)
        {
            StartCoroutine(Move(from, to, time, animator, trigger, returnToPool, callback));
        }

        public void SlerpParticlesToUI(Vector3 from, Vector3 to, float time, Animator animator, string trigger, Camera cam, bool returnToPool, Action callback)
        {
            StartCoroutine(Move(from, to, time, animator, trigger, returnToPool, callback));
        }

        public void SlerpParticlesToWorld(Vector3 from, Vector3 to, float time, Animator animator, string trigger, Camera cam, bool returnToPool, Action callback)
        {
            StartCoroutine(Move(from, to, time, animator, trigger, returnToPool, callback));
        }

        IEnumerator Move(Vector3 from, Vector3 to, float time, Animator animator, string trigger, bool returnToPool, Action callback)
        {
            for (float t = 0; t < time; t += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(from, to, t / time);
                yield return null;
            }
            transform.position = to;
            if (animator != null) animator.SetTrigger(trigger);
            callback?.Invoke();
            if (returnToPool) gameObject.SetActive(false);
        }
    }
}
