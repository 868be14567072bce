/*
 * Inspector field attributes that only hold data for editor drawers, plus CoroutineList, which
 * queues enumerators and later runs them together on one MonoBehaviour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/*
	インスペクターに”ボタンタイプ”の表示をするためのフィールド属性
*/
[System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
public class ButtonAttribute : PropertyAttribute
{
	public string sMethodName;
	public string sButtonName;
	public ButtonAttribute(string methodName, string buttonName=null)
	{
		sMethodName = methodName;
		// A null button name falls back to the method name, so the button label and the method
		// name match.
		if (buttonName == null)	sButtonName = methodName;
		else					sButtonName = buttonName;
		
	}
}


/*
	インスペクターに表示された文字列をenum値にして配列にして保管してくれるやつ
*/
public class EnumIndexAttribute : PropertyAttribute
{
	private string[] _names;

	/// <summary>
	/// Enum.GetNames throws ArgumentException if enumType is not an enum.
	/// </summary>
	public EnumIndexAttribute(System.Type enumType)
	{
		// 文字列の配列を作る
		_names = System.Enum.GetNames(enumType);
	}
}


/*
	タイプ違うコンポーネントをコルーチンに入れるためのクラス
*/
public class CoroutineList
{
	private List<IEnumerator> enumerators = new List<IEnumerator>();
	private List<Coroutine> coroutines = new List<Coroutine>();

	public void Add(IEnumerator co)
	{
		enumerators.Add(co);
	}

	public void AddRange(IEnumerable<IEnumerator> cos)
	{
		enumerators.AddRange(cos);
	}

	public IEnumerator WaitForCoroutine(MonoBehaviour mb)
	{
		coroutines.Clear();
		// Every queued enumerator is started before any is awaited, so they run concurrently and
		// the total wait is set by the slowest. Clearing the queue afterwards lets the list be
		// refilled.
		foreach (var it in enumerators)
		{
			coroutines.Add(mb.StartCoroutine(it));
		}
		enumerators.Clear();

		foreach (var it in coroutines)
		{
			yield return it;
		}
	}
}
