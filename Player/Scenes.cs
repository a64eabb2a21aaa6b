// The saved objects of the game's scenes and prefabs that the start loads, as the game's code finds them (scenes and prefabs are not written as files).
using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Audio;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		/// <summary>Gives the engine stand-in each scene's root (its tag, its UIRoot, its widgets and screens) and the prefabs the start instantiates.</summary>
		public static void Add()
		{
			EngineHost.Scenes["UIShared"] = () => Root("UISharedRoot", root =>
			{
				Widget<UILayoutManager>(root);
				Widget<UISceneData>(root);
				Popup(root, EScreenID.UIPopUp);
				Popup(root, EScreenID.UIPopUpBare);
				Screen<UILoadingOverlay>(root, EScreenID.LoadingOverlay);
			});
			Prefab<UIGamepadHandler>("UI/GamepadHandler/UIGamepadHandler");
			Prefab<AudioManagerInspector>("Audio/AudioManager", typeof(AudioManagerCoroutineHelper));
			EngineHost.Scenes["UIDownloadScreen"] = () => Root("UIDownloadRoot", root => Widget<UIDownloadScreenDetails>(root).gameObject.AddComponent<BoxCollider>());
			Humanoids.Add();
		}

		/// <summary>The scene is made inactive and woken once whole, as a loaded scene's objects wake with their references set.</summary>
		static void Root(string _tag, Action<GameObject> _content)
		{
			var root = new GameObject(_tag);
			root.tag = _tag;
			root.SetActive(false);
			root.AddComponent<UIRoot>();
			_content(root);
			root.SetActive(true);
		}

		static T Widget<T>(GameObject _parent) where T : Component
		{
			var c = Child(_parent, typeof(T).Name).AddComponent<T>();
			Wire(c);
			return c;
		}

		static T Screen<T>(GameObject _parent, EScreenID _id) where T : UIScreen
		{
			T screen = Widget<T>(_parent);
			screen.gameObject.AddComponent<UIPanel>();
			typeof(UIScreen).GetField("m_id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, _id);
			return screen;
		}

		/// <summary>A prefab of its component (and those beside it), its references wired.</summary>
		static void Prefab<T>(string _path, params Type[] _beside) where T : Component
		{
			EngineHost.Prefabs[_path] = () =>
			{
				GameObject prefab = EngineHost.Prefab(typeof(T).Name);
				Wire(prefab.AddComponent<T>());
				foreach (Type t in _beside) prefab.AddComponent(t);
				return prefab;
			};
		}

		/// <summary>A popup's button prefab: a button widget with its label handler.</summary>
		static UIPopup Popup(GameObject _parent, EScreenID _id)
		{
			UIPopup popup = Screen<UIPopup>(_parent, _id);
			GameObject button = EngineHost.Prefab("Button");
			button.AddComponent<UIWidget>();
			Wire(button.AddComponent<UIExtendedButton>());
			Wire(button.AddComponent<UIButtonLabelHandler>());
			typeof(UIPopup).GetField("m_buttonPrefab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(popup, button);
			return popup;
		}

		/// <summary>The inspector references of a scene object: each [SerializeField] object or engine/NGUI component (or the game's kind of one) gets a blank one of its own under it (a widget inside a frame of its own); the game's own sub-widgets stay unset.</summary>
		static void Wire(Component _c)
		{
			for (Type t = _c.GetType(); t.Assembly != typeof(Component).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
					.Where(f => f.GetCustomAttribute<SerializeField>() != null && f.GetValue(_c) == null))
				{
					if (f.FieldType == typeof(GameObject))
						f.SetValue(_c, Child(_c.gameObject, f.Name));
					else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && Plain(f.FieldType))
					{
						GameObject holder = _c.gameObject;
						if (typeof(UIRect).IsAssignableFrom(f.FieldType))
							(holder = Child(holder, f.Name + "Frame")).AddComponent<UIWidget>();
						Component value = Child(holder, f.Name).AddComponent(f.FieldType);
						f.SetValue(_c, value);
					}
				}
		}

		/// <summary>An engine or NGUI component, or the game's own kind of one (a label, a tween), not a game behaviour of its own.</summary>
		static bool Plain(Type _t)
		{
			Type b = _t;
			while (b.Assembly == typeof(Main).Assembly) b = b.BaseType;
			return b != typeof(MonoBehaviour) || _t == b;
		}

		static GameObject Child(GameObject _parent, string _name)
		{
			var go = new GameObject(_name);
			go.transform.parent = _parent.transform;
			return go;
		}
	}
}
