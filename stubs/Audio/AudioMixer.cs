// Stand-in for UnityEngine.Audio (AudioMixer, AudioMixerGroup, AudioMixerSnapshot): a mixer keeps its groups by path, its snapshots and its exposed float parameters; nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		private readonly List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
		private readonly List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();
		private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public AudioMixerSnapshot currentSnapshot { get; internal set; }

		/// <summary>Adds a group at a path such as "SE/Large" (its name is the last segment).</summary>
		public AudioMixerGroup AddGroup(string path)
		{
			AudioMixerGroup group = new AudioMixerGroup();
			group.path = path ?? "";
			int slash = group.path.LastIndexOf('/');
			group.name = slash >= 0 ? group.path.Substring(slash + 1) : group.path;
			m_Groups.Add(group);
			return group;
		}

		public AudioMixerSnapshot AddSnapshot(string name)
		{
			AudioMixerSnapshot snapshot = new AudioMixerSnapshot();
			snapshot.name = name ?? "";
			m_Snapshots.Add(snapshot);
			if (currentSnapshot == null)
			{
				currentSnapshot = snapshot;
			}
			return snapshot;
		}

		/// <summary>
		/// The groups whose path contains subPath, in the order they were added. A blank mixer that has none
		/// gets one at that path on demand (the mixer asset is not written here).
		/// </summary>
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			List<AudioMixerGroup> found = new List<AudioMixerGroup>();
			string text = subPath ?? "";
			foreach (AudioMixerGroup group in m_Groups)
			{
				if (group.path.Contains(text))
				{
					found.Add(group);
				}
			}
			if (found.Count == 0)
			{
				found.Add(AddGroup(text));
			}
			return found.ToArray();
		}

		/// <summary>The snapshot of that name; a blank mixer gets it on demand.</summary>
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			foreach (AudioMixerSnapshot snapshot in m_Snapshots)
			{
				if (snapshot.name == name)
				{
					return snapshot;
				}
			}
			return AddSnapshot(name);
		}

		public bool SetFloat(string name, float value)
		{
			m_Floats[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return m_Floats.TryGetValue(name, out value);
		}
	}

	public class AudioMixerGroup : Object
	{
		/// <summary>Path below the master group, e.g. "SE/Large".</summary>
		public string path { get; internal set; } = "";
	}

	public class AudioMixerSnapshot : Object
	{
	}
}
