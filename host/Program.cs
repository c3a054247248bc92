// The start: does the engine's part for the game's scripts and no more. It loads the scene named
// on the command line by making that scene's script object, runs frames, makes the script object
// of each scene the game loads next, and reads commands from stdin, one a line:
//   click [path]          a tap on the object: mouse down, a frame, mouse up (HudInput, Button,
//                         IPointerClickHandler)
//   key <KeyCode>         a key press
//   set <path> <value>    an InputField's text, or a Toggle on/off (true/false)
//   send <path> <method> [arg]   a message to the object's scripts, as a scene's button does;
//                         with several args, the scripts' method of that many parameters, as a
//                         scene's tab calls it
//   frames <n>            runs n frames
//   show <path>           prints the object and those under it, each with its texts, and
//                         (hidden) for one that is not active; "<path> (absent)" where the scene
//                         lacks it
//   quit
// Every command but frames, show and quit is followed by one frame. Each frame waits for the web
// requests sent in it to be answered, as the network would between frames. The first run seeds
// persistentDataPath with the cached game tables and the save from Data/, as the game's download
// would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	static int Main(string[] args)
	{
		Seed();
		SceneManager.sceneLoaded += (scene, mode) => {
			Console.WriteLine("scene: " + scene.name);
			Type t = typeof(SceneManage).Assembly.GetType(scene.name);
			if (t == null || !typeof(MonoBehaviour).IsAssignableFrom(t))
				return;
			// Past the game's first scenes, a scene (or a box held as one) opens in a running game,
			// whose save and tables are loaded.
			if (scene.name != "SceneSplash" && scene.name != "ScenePublisher")
				GamePlay.data.ToString();
			GameObject go = new GameObject(scene.name);
			go.AddComponent(t);
			// The test hero picker's scene holds the picker panel below its root.
			if (t == typeof(SceneSelectHeroForTest))
				go.transform.Find("Canvas/char_select").gameObject.AddComponent<CharSelectionForTest>();
			// The arena's and the underworld's chat button holds the chat bar, with its newest line.
			if (t == typeof(SceneArena) || t == typeof(SceneUnderWorld))
			{
				Transform tChat = go.transform.Find("PlayerConsole/bt_chat");
				tChat.Find("chat_item").gameObject.AddComponent<ChatUIListItem>();
				tChat.gameObject.AddComponent<ChatButtonBar>();
			}
			// The shop scene holds the buy list, whose kind its tabs switch.
			if (t == typeof(SceneShop))
				go.transform.Find("ShopBuyList").gameObject.AddComponent<ShopBuyList>();
		};
		// The prefab facts that the code relies on without looking them up: the guild upgrade
		// dialog's bottom bar holds its three tab buttons, an underworld row its row script, and
		// the arena's rival rows their own avatars.
		foreach (string strTab in new[] { "bt_buff", "bt_material", "bt_upkeep" })
			((GameObject)Resources.Load("UI/guild/dialog_guild_upgrade")).transform.Find("DLG/bottom_bar/" + strTab);
		((GameObject)Resources.Load("UI/underworld/UnderWorldBar")).AddComponent<UnderWorldListItem>();
		// The rivals' rows show their own pictures: their icons' avatars are not the player's.
		foreach (string strRow in new[] { "ArenaMatchingBar", "ArenaHistoryBar", "ArenaRankBarWeek", "ArenaRankBarLegend" })
			((GameObject)Resources.Load("UI/arena/" + strRow)).transform.Find("player_info/icon").gameObject.AddComponent<UserAvatar>().m_bShowSelf = false;
		Animator.played += (anim, strState) => { if (strState == "dialogOut") s_listEndDialog.Add(anim.gameObject); };
		SceneManager.LoadScene(args.Length > 0 ? args[0] : "SceneSplash");
		Frames(1);
		for (string line; !Application.s_bQuit && (line = Console.ReadLine()) != null; )
		{
			string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			string strPath = string.Join(" ", w.Skip(1));
			switch (w[0])
			{
				case "quit": return 0;
				case "frames": Frames(int.Parse(w[1])); continue;
				case "show":
					Transform t = Existing(strPath);
					if (t == null) Console.WriteLine(strPath + " (absent)"); else Show(t, strPath);
					continue;
				case "click": Click(w.Length > 1 ? Lookup(strPath) : null); break;
				case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1], true)); break;
				case "set": Set(Lookup(w[1]), w.Length > 2 ? string.Join(" ", w.Skip(2)) : string.Empty); break;
				case "send": Send(Lookup(w[1]), w[2], w.Length > 3 ? w[3].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0]); break;
				default: Console.WriteLine("unknown command: " + w[0]); continue;
			}
			Frames(1);
		}
		return 0;
	}

	/// <summary>
	/// The object at a slash path from a root, or else from any object below one, hidden ones
	/// too; null where the scene lacks it.
	/// </summary>
	static Transform Existing(string strPath)
	{
		string[] parts = strPath.Trim('/').Split('/');
		foreach (Transform start in Loop.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>(true))
			.Where(s => s.name == parts[0]).OrderBy(s => s.parent != null))
		{
			Transform t = start;
			for (int i = 1; t != null && i < parts.Length; i++)
				t = t.Cast<Transform>().FirstOrDefault(c => c.name == parts[i]);
			if (t != null)
				return t;
		}
		return null;
	}

	/// <summary>
	/// The object at a slash path (see Existing); a path the scene lacks is made blank, as the
	/// engine's Find does.
	/// </summary>
	static GameObject Lookup(string strPath)
	{
		Transform t = Existing(strPath);
		return t != null ? t.gameObject : GameObject.Find(strPath);
	}

	static void Seed()
	{
		string strData = Path.Combine(AppContext.BaseDirectory, "Data");
		Directory.CreateDirectory(Application.persistentDataPath);
		foreach (string f in Directory.Exists(strData) ? Directory.GetFiles(strData) : new string[0])
		{
			string strTo = Path.Combine(Application.persistentDataPath, Path.GetFileName(f));
			if (!File.Exists(strTo))
				File.Copy(f, strTo);
		}
	}

	static readonly HashSet<MonoBehaviour> s_setSeen = new HashSet<MonoBehaviour>();
	static List<MonoBehaviour> s_listOpening = new List<MonoBehaviour>();
	static readonly List<GameObject> s_listEndDialog = new List<GameObject>();

	/// <summary>
	/// The animation events of the dialogs' clips, which the prefabs would hold: the opening clip
	/// ends with dlgReady, the frame after the dialog's Start, and "dialogOut" ends with EndDialog.
	/// </summary>
	static void AnimationEvents()
	{
		foreach (GameObject go in s_listEndDialog.ToArray())
			if (go != null)
				go.SendMessage("EndDialog", null, SendMessageOptions.DontRequireReceiver);
		s_listEndDialog.Clear();
		foreach (MonoBehaviour mb in s_listOpening)
			if (mb != null)
				mb.SendMessage("dlgReady", null, SendMessageOptions.DontRequireReceiver);
		s_listOpening = Loop.RootObjects.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>())
			.Where(mb => s_setSeen.Add(mb) && mb.GetType().GetMethod("dlgReady") != null).ToList();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Application.s_bQuit; i++)
		{
			Loop.Frame();
			AnimationEvents();
			for (int nWait = 0; UnityEngine.Networking.UnityWebRequest.Pending > 0 && nWait < 15000; nWait++)
				Thread.Sleep(1);
		}
	}

	static void Click(GameObject go)
	{
		Input.Press(0);
		if (go != null)
			go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		Frames(1);
		Input.Release(0);
		if (go == null) return;
		go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
		foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
			h.OnPointerClick(new PointerEventData(null));
	}

	static void Send(GameObject go, string strMethod, string[] args)
	{
		if (args.Length < 2)
		{
			go.SendMessage(strMethod, args.Length > 0 ? args[0] : null);
			return;
		}
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			foreach (MethodInfo mi in mb.GetType().GetMethods().Where(m => m.Name == strMethod && m.GetParameters().Length == args.Length))
			{
				mi.Invoke(mb, mi.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray());
				return;
			}
	}

	static void Set(GameObject go, string strValue)
	{
		if (strValue == "true" || strValue == "false")
			go.GetComponent<Toggle>().isOn = bool.Parse(strValue);
		else
			go.GetComponent<InputField>().text = strValue;
	}

	static void Show(Transform t, string strPath)
	{
		string strText = string.Concat(t.GetComponents<TypogenicText>().Select(x => x.Text).Concat(t.GetComponents<Text>().Select(x => x.text))
			.Concat(t.GetComponents<TextMesh>().Select(x => x.text)));
		Console.WriteLine(strPath + (t.gameObject.activeInHierarchy ? string.Empty : " (hidden)") + (strText.Length > 0 ? ": " + strText : string.Empty));
		foreach (Transform c in t)
			Show(c, strPath + "/" + c.name);
	}
}
