/*
 * Holds a sprite list and, after Init, a name-keyed lookup of it; duplicate sprite names make
 * Dictionary.Add throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteScriptableObject : ScriptableObject
{
	public List<Sprite> list = new List<Sprite>();
	
	public Dictionary<string,Sprite> nameSpriteDir = new Dictionary<string,Sprite>();
	
	public void Init() {
		
		nameSpriteDir.Clear ();
		
		for(int i = 0; i < list.Count; i++) {
			
			nameSpriteDir.Add(list[i].name , list[i]);
			
		}
	}
}
