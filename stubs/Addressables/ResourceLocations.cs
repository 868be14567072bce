// Stand-in for UnityEngine.ResourceManagement.ResourceLocations, .ResourceProviders and UnityEngine.AddressableAssets.ResourceLocators (Addressables package): a location is just the key it was found by.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.ResourceLocations
{
	public interface IResourceLocation
	{
		string InternalId { get; }
		string ProviderId { get; }
		IList<IResourceLocation> Dependencies { get; }
		int DependencyHashCode { get; }
		bool HasDependencies { get; }
		object Data { get; }
		string PrimaryKey { get; }
		Type ResourceType { get; }
		int Hash(Type resultType);
	}

	public class ResourceLocationBase : IResourceLocation
	{
		private readonly string m_Name;
		private readonly string m_Id;
		private readonly string m_ProviderId;
		private readonly Type m_Type;
		private readonly List<IResourceLocation> m_Dependencies = new List<IResourceLocation>();

		public ResourceLocationBase(string name, string id, string providerId, Type t, params IResourceLocation[] dependencies)
		{
			m_Name = name;
			m_Id = id;
			m_ProviderId = providerId;
			m_Type = t;
			if (dependencies != null)
			{
				m_Dependencies.AddRange(dependencies);
			}
		}

		public string InternalId { get { return m_Id; } }
		public string ProviderId { get { return m_ProviderId; } }
		public IList<IResourceLocation> Dependencies { get { return m_Dependencies; } }
		/// <summary>
		/// In this stub DependencyHashCode is always 0 and Data is always null, whatever the
		/// location was made from.
		/// </summary>
		public int DependencyHashCode { get { return 0; } }
		public bool HasDependencies { get { return m_Dependencies.Count > 0; } }
		public object Data { get { return null; } }
		public string PrimaryKey { get { return m_Name; } }
		public Type ResourceType { get { return m_Type; } }

		public int Hash(Type resultType)
		{
			return (m_Id ?? "").GetHashCode() * 31 + (resultType != null ? resultType.GetHashCode() : 0);
		}

		public override string ToString()
		{
			return m_Id;
		}
	}
}

namespace UnityEngine.AddressableAssets.ResourceLocators
{
	using UnityEngine.ResourceManagement.ResourceLocations;

	public interface IResourceLocator
	{
		string LocatorId { get; }
		IEnumerable<object> Keys { get; }
		bool Locate(object key, Type type, out IList<IResourceLocation> locations);
	}

	/// <summary>The single locator: a key is located when AssetResolver.Exists says so.</summary>
	public sealed class StandInResourceLocator : IResourceLocator
	{
		public string LocatorId { get { return "StandIn"; } }

		/// <summary>
		/// Keys is always empty here, so nothing can be listed, though Locate still finds any key
		/// that is not null.
		/// </summary>
		public IEnumerable<object> Keys { get { return new object[0]; } }

		public bool Locate(object key, Type type, out IList<IResourceLocation> locations)
		{
			locations = AssetResolver.LocationsOf(key, type);
			return locations.Count > 0;
		}
	}
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
	public struct SceneInstance
	{
		private Scene m_Scene;

		public SceneInstance(Scene scene)
		{
			m_Scene = scene;
		}

		public Scene Scene
		{
			get { return m_Scene; }
			set { m_Scene = value; }
		}

		/// <summary>Scenes are loaded at once, so activation is already complete.</summary>
		public AsyncOperation ActivateAsync()
		{
			// Returns a new AsyncOperation and does nothing else; the package's version lets a
			// scene that was loaded without activation finish activating.
			return new AsyncOperation();
		}

		public override int GetHashCode()
		{
			return m_Scene.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is SceneInstance && ((SceneInstance)obj).m_Scene == m_Scene;
		}
	}
}
