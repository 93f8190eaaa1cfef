/*
 * Caches audio clips by path, with one SoundFile per path. The entry is added before the download
 * starts, so a second caller waits while its status is Loading instead of loading the file twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Dravonix.Unity
{
	public class SoundLoader : Bean<SoundLoader>
	{
		enum Status
		{
			Loading,
			Loaded,
			Failed
		}
		class SoundFile
		{
			public Status status;
			public AudioClip clip;
		}

		readonly Dictionary<string, SoundFile> clips = new Dictionary<string, SoundFile>(Singleton<stringEqualityComparer>.Instance);

		public IEnumerator LoadSoundClip(string file)
		{
			if (clips.ContainsKey(file))
			{
				var loaded = clips[file];
				// A Failed entry stays in the cache, so later calls return at once and GetClip
				// returns null until Clear runs.
				while (loaded.status == Status.Loading)
					yield return null;
			}
			else
			{
				var f = new SoundFile();
				try
				{
					clips[file] = f;
					using (var www = new UnityEngine.WWW("file://" + Path.GetFullPath(file)))
					{
						yield return www; // www.isDone is false if an error ocurred
						if (www.error != null)
						{
							// e.g: a file ending in .mp3 is not supported on iPhone
							LogMan.Warning("Sound Loader: LoadSoundClip fail. {0}", www.error);
							yield break;
						}
						var clip = www.audioClip;
						if (clip == null)
						{
							LogMan.Warning("Sound Loader: Not a supported sound file: {0}.", file);
							yield break;
						}
						f.clip = clip;
						f.status = Status.Loaded;
					}
				}
				finally
				{
					// This runs after yield break or an exception, so an entry never stays
					// Loading.
					if (f.status != Status.Loaded)
					{
						f.status = Status.Failed;
					}
				}
			}
		}

		public AudioClip GetClip(string file)
		{
			if (clips.ContainsKey(file))
			{
				return clips[file].clip;
			}
			else
			{
				return null;
			}
		}

		// DO NOT CALL while sound is playing
		public void Clear()
		{
			// The cached clips are destroyed first, and then every entry is dropped, including the
			// failed ones.
			foreach (var clip in clips)
			{
				if (clip.Value.clip != null)
				{
					UnityEngine.Object.Destroy(clip.Value.clip);
				}
			}
			clips.Clear();
		}

	}
}
