using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types the text of mText out one character per tick on a repeating Invoke, and fires
/// finishdelege once the whole text is out. OnClose shows the rest at once.
/// </summary>
public class TypeWriter : MonoBehaviour {

	public delegate void Finish();

	public Finish finishdelege;

	public float speed = 0.05f;

	private Text text;

	private string words = string.Empty;

	private int index;

	/// <summary>
	/// The Text this writer sits on. Callers set its text between ReloadText and OnStart.
	/// </summary>
	public Text mText {
		get {
			if (text == null) {
				text = GetComponent<Text>();
			}
			return text;
		}
	}

	/// <summary>
	/// Stops any typing and clears the text, ready for a new one.
	/// </summary>
	public void ReloadText() {
		CancelInvoke("Typing");
		words = string.Empty;
		index = 0;
		mText.text = string.Empty;
	}

	/// <summary>
	/// Takes the text that mText holds now and types it out from the start.
	/// </summary>
	public void OnStart() {
		CancelInvoke("Typing");
		words = mText.text;
		index = 0;
		mText.text = string.Empty;
		InvokeRepeating("Typing", 0, speed);
	}

	public void Typing() {
		if (index < words.Length) {
			index++;
			mText.text = words.Substring(0, index);
		}
		if (index >= words.Length) {
			CancelInvoke("Typing");
			if (finishdelege != null) {
				finishdelege();
			}
		}
	}

	public void OnClose() {
		CancelInvoke("Typing");
		index = words.Length;
		mText.text = words;
	}
}
