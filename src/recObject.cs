/*
 * Holds one recording of actions for a TemplateScriptController. endActionCallback is fed each
 * action's event table; it stores the first event's original positions as the initial state and
 * appends every event while recording is on. The other members are plain getters and setters, plus
 * a validity flag. setValid sets that flag outright, while setValidNight sets it only after
 * setNight.
 */
using Array = UnityScript.Lang.Array;

using Boo.Lang.Runtime;

using System;

[Serializable]
public class recObject
{
	private Array initStatus;

	private Array listOfActions;

	private string listOfTexts;

	private int recTime;

	/// <summary>
	/// Set true by the constructor, so events are recorded from creation until endRecording.
	/// </summary>
	private bool isRecording;

	private int hourRecord;

	/// <summary>
	/// Becomes true once initStatus has been filled, either by a direct fillInitStatus call or from
	/// the first callback.
	/// </summary>
	private bool configInitPositions;

	private string internalVar;

	private string internalVar2;

	private string internalVar3;

	private string internalVar4;

	private bool _isValid;

	private TemplateScriptController myScriptController;

	private float recordedTime;

	private float hourRecording;

	private bool night;

	public recObject(TemplateScriptController sc)
	{
		this.isRecording = true;
		this.myScriptController = sc;
		this.listOfActions = new Array();
		this.listOfTexts = string.Empty;
		this.initStatus = new Array();
	}

	public virtual void setNight()
	{
		UnityEngine.Debug.Log((object)"setNight");
		this.night = true;
	}

	public virtual float getHourRecord()
	{
		UnityEngine.Debug.Log((object)Boo.Lang.Runtime.RuntimeServices.op_Addition("Devuelvo setHourRecord ", (object)this.hourRecord));
		return this.hourRecord;
	}

	public virtual void setInternalVar(string str)
	{
		this.internalVar = str;
	}

	public virtual void setInternalVar2(string str)
	{
		this.internalVar2 = str;
	}

	public virtual void setInternalVar3(string str)
	{
		this.internalVar3 = str;
	}

	public virtual void setInternalVar4(string str)
	{
		this.internalVar4 = str;
	}

	public virtual string getInternalVar()
	{
		return this.internalVar;
	}

	public virtual string getInternalVar2()
	{
		return this.internalVar2;
	}

	public virtual string getInternalVar3()
	{
		return this.internalVar3;
	}

	public virtual string getInternalVar4()
	{
		return this.internalVar4;
	}

	public virtual void setHourRecord(int i)
	{
		this.hourRecord = i;
	}

	public virtual Array getScript()
	{
		return this.listOfActions;
	}

	public virtual Array getInitStatus()
	{
		return this.initStatus;
	}

	public virtual void setRecTime(int t)
	{
		this.recTime = t;
	}

	public virtual TemplateScriptController getScriptController()
	{
		return this.myScriptController;
	}

	public virtual bool isValid()
	{
		return this._isValid;
	}

	public virtual void setValid()
	{
		this._isValid = true;
	}

	/// <summary>
	/// Leaves the flag unchanged unless setNight has run before.
	/// </summary>
	public virtual void setValidNight()
	{
		UnityEngine.Debug.Log((object)Boo.Lang.Runtime.RuntimeServices.op_Addition("setValidNight ", (object)this.night));
		if (this.night)
		{
			this._isValid = true;
		}
	}

	public virtual void endRecording()
	{
		this.isRecording = false;
	}

	public virtual void fillInitStatus(Array ev)
	{
		this.configInitPositions = true;
		this.initStatus = ev;
	}

	/// <summary>
	/// Returns null when nothing has been recorded, otherwise the first recorded action.
	/// </summary>
	[Boo.Lang.DuckTypedAttribute]
	public virtual object getFirstAction()
	{
		if (this.listOfActions.length == 0)
		{
			return null;
		}
		return this.listOfActions[0];
	}

	public virtual void endActionCallback(System.Collections.Hashtable ev)
	{
		if (!this.configInitPositions)
		{
			recObject recObject = this;
			// Only the first callback reaches this unless fillInitStatus was called earlier. A
			// value that is not already an Array is converted by the Boo runtime.
			object obj = ev[(object)"originalGameObjectsPositions"];
			if (!(obj is Array))
			{
				obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(Array));
			}
			recObject.fillInitStatus((Array)obj);
		}
		// The initial state is captured even after recording has ended.
		if (!this.isRecording)
		{
			return;
		}
		// The stored action is what JSONUtils.ParseJSON makes of the event's JSON text, not the
		// event table itself.
		string jSON = JSONUtils.HashtableToJSON(ev);
		this.listOfActions.push(JSONUtils.ParseJSON(jSON));
	}
}
