/*
 * Pools AudioSource objects. GetFromTemplate reuses an idle item or creates one, activates it,
 * makes its tracker follow the template's transform, and copies the template's settings. GiveBack
 * deactivates the item, moves it under the unused parent and clears the tracker. While scanning,
 * the pool drops entries whose AudioSource Unity has destroyed.
 */
using System.Collections.Generic;
using SolraDor;
using UnityEngine;

namespace Assets.Scripts.Audio
{
	public class AudioSourceFactory
	{
		#region Nested
		private class Item
		{
			public AudioSource Channel;
			public AudioThreeDSource ParentTracker;
			/// <summary>
			/// Marks an item as handed out and not yet given back.
			/// </summary>
			public bool IsUsed;
		}
		#endregion

		#region Fields
		private readonly Transform m_unusedAudioSourcesParent;
		private readonly List<Item> m_items = new List<Item>();
		#endregion

		#region Init
		public AudioSourceFactory(Transform _unusedAudioSourcesParent)
		{
			m_unusedAudioSourcesParent = _unusedAudioSourcesParent;
		}
		#endregion

		#region Public Accessor
		public AudioSource GetFromTemplate(AudioSource _template)
		{
			// Scans backwards so that RemoveAt does not skip entries; the last idle item is reused
			// first.
			for (int i = m_items.Count - 1; i >= 0; --i)
			{
				if (m_items[i].Channel == null) // is valid?
				{
					m_items.RemoveAt(i); // remove invalid
				}
				else if (!m_items[i].IsUsed)
				{
					return Take(m_items[i], _template);
				}
			}

			Item item = Create();
			m_items.Add(item);
			return Take(item, _template);
		}

		public void GiveBack(AudioSource _audioSource)
		{
			for (int i = m_items.Count - 1; i >= 0; --i)
			{
				Item item = m_items[i];
				if (item.Channel == null) // is valid?
				{
					m_items.RemoveAt(i); // remove invalid
				}
				else if (_audioSource == item.Channel)
				{
					item.IsUsed = false;
					// Reparents the source under the shared parent so idle sources sit in one
					// place.
					item.Channel.transform.parent = m_unusedAudioSourcesParent;
					item.ParentTracker.ParentTransform = null;
					item.Channel.gameObject.SetActive(false);
					break;
				}
			}
		}

		/// <summary>
		/// Stops the source from following its template while the item stays in use; returns false
		/// if the source is not in the pool.
		/// </summary>
		public bool DetachFromParent(AudioSource _audioSource)
		{
			for (int i = 0; i < m_items.Count; ++i)
			{
				Item item = m_items[i];
				if (item.Channel == null) // is valid?
				{
					m_items.RemoveAt(i); // remove invalid
					return true;
				}
				if (_audioSource == item.Channel)
				{
					item.ParentTracker.ParentTransform = null;
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Private Methods
		private Item Create()
		{
			var item = new Item();
			item.IsUsed = false;

			// A new source starts inactive and is only activated by Take.
			var go = new GameObject("AudioSource 3D");
			item.ParentTracker = go.AddComponent<AudioThreeDSource>();
			item.Channel = go.AddComponent<AudioSource>();
			item.Channel.gameObject.SetActive(false);

			return item;
		}

		private AudioSource Take(Item _item, AudioSource _template)
		{
			_item.IsUsed = true;
			_item.ParentTracker.ParentTransform = _template.transform;
			_item.Channel.gameObject.SetActive(true);
			CopyFromTemplate(_template, _item.Channel);

			return _item.Channel;
		}

		public static void CopyFromTemplate(AudioSource _template, AudioSource _copy)
		{
			_copy.mute = _template.mute;
			_copy.bypassEffects = _template.bypassEffects;
			_copy.bypassListenerEffects = _template.bypassListenerEffects;
			_copy.bypassReverbZones = _template.bypassReverbZones;
			_copy.dopplerLevel = _template.dopplerLevel;
			_copy.rolloffMode = _template.rolloffMode;
			_copy.minDistance = _template.minDistance;
			_copy.spatialBlend = _template.spatialBlend;
			// A template spread of 0 becomes 40 on the copy; a spread of 10 is copied as 10.
			_copy.spread = MathHelper.Approximately(_template.spread, 0f) ? 40f : _template.spread;
			_copy.maxDistance = _template.maxDistance;
			_copy.panStereo = _template.panStereo;
			_copy.ignoreListenerPause = _template.ignoreListenerPause;
			_copy.ignoreListenerVolume = _template.ignoreListenerVolume;
			_copy.velocityUpdateMode = _template.velocityUpdateMode;
			// Position and rotation are copied so the source starts where the template is.
			_copy.transform.position = _template.transform.position;
			_copy.transform.rotation = _template.transform.rotation;
		}
		#endregion
	}
}
