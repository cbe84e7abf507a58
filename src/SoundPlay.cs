/*
 * Loops random clips from Clip on Sound from Start, each wait coroutine calling PlayM again after
 * the clip's length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundPlay : MonoBehaviour
{
	public AudioSource Sound;
	public AudioClip[] Clip;

	public void Start()
	{
        PlayM();
    }

    public void PlayM()
    {
        // Integer Range excludes Clip.Length, so the index stays within the array.
        Sound.clip = Clip[UnityEngine.Random.Range(0, Clip.Length)];
        Sound.Play();
        StartCoroutine(wait());
    }

    public IEnumerator wait()
    {
        yield return new WaitForSeconds(Sound.clip.length);
        PlayM();
    }
}
