/*
 * Keeps the result of string.Format for one format and one to four typed arguments, recomputing it
 * only when the format or an argument changes, so repeated ToString calls return the stored
 * string. Each class holds the format, the last arguments, a flag for whether arguments were set,
 * and the cached text. Only the argument setters (Obj or SetObjs) and the Format setter refresh
 * the cache. ToString with arguments goes through the argument setter first.
 */
using System;

public class PLCachedFormatString<T>
{
	private T		obj;
	private bool	hasObj;
	private string	format = string.Empty;
	private string	cachedString = string.Empty;

	public PLCachedFormatString()
	{
	}

	/// <summary>
	/// With only a format, the cache stays empty until arguments are supplied.
	/// </summary>
	public PLCachedFormatString(string inFormat)
	{
		this.format = inFormat;
	}

	/// <summary>
	/// Formats up front only when both argument and format are non-null. hasObj stays false, so the
	/// first Obj assignment reformats even with the same value.
	/// </summary>
	public PLCachedFormatString(string inFormat, T inObj)
	{
		this.format = inFormat;
		this.obj = inObj;
		if(this.obj != null && this.format != null)
		{
			this.cachedString = string.Format(this.format, this.obj);
		}
	}

	public string Format
	{
		get { return this.format; }
		set
		{
			if(value != this.format)
			{
				this.format = value;
				// Reformats with the new format only when an argument is held. A value-type T is
				// never null, so this always reformats, using default(T) if no argument was ever
				// set.
				if(this.obj != null)
				{
					this.cachedString = string.Format(this.format, this.obj);
				}
			}
		}
	}

	public T Obj
	{
		get { return this.obj; }
		set
		{
			// A repeated equal value skips formatting, so setting Obj to 5 twice formats once. A
			// null current value, or the first assignment, always formats.
			if(!this.hasObj || this.obj == null || !this.obj.Equals(value))
			{
				this.obj = value;
				this.hasObj = true;
				this.cachedString = string.Format(this.format, this.obj);
			}
		}
	}

	public override string ToString()
	{
		return this.cachedString;
	}

	public string ToString(T inObj)
	{
		this.Obj = inObj;
		return this.cachedString;
	}
}

public class PLCachedFormatString<T1, T2>
{
	private T1		obj1;
	private T2		obj2;
	private bool	hasObjs;
	private string	format = string.Empty;
	private string	cachedString = string.Empty;

	public PLCachedFormatString()
	{
	}

	public PLCachedFormatString(string inFormat)
	{
		this.format = inFormat;
	}

	public PLCachedFormatString(string inFormat, T1 inObj1, T2 inObj2)
	{
		this.format = inFormat;
		this.obj1 = inObj1;
		this.obj2 = inObj2;
		if(this.obj1 != null && this.obj2 != null && this.format != null)
		{
			this.cachedString = string.Format(this.format, this.obj1, this.obj2);
		}
	}

	public string Format
	{
		get { return this.format; }
		set
		{
			if(value != this.format)
			{
				this.format = value;
				if(this.obj1 != null && this.obj2 != null)
				{
					this.cachedString = string.Format(this.format, this.obj1, this.obj2);
				}
			}
		}
	}

	public void SetObjs(T1 Obj1, T2 Obj2)
	{
		// Starts as changed on the first call, so the initial arguments are formatted even if they
		// equal the defaults. An argument is replaced only when it is null or unequal by Equals.
		// One differing argument is enough to reformat with all current values: (1, "a") followed
		// by (1, "b") reformats once more.
		bool changed = !this.hasObjs;
		if(this.obj1 == null || !this.obj1.Equals(Obj1))
		{
			this.obj1 = Obj1;
			changed = true;
		}
		if(this.obj2 == null || !this.obj2.Equals(Obj2))
		{
			this.obj2 = Obj2;
			changed = true;
		}
		if(changed)
		{
			this.hasObjs = true;
			this.cachedString = string.Format(this.format, this.obj1, this.obj2);
		}
	}

	public override string ToString()
	{
		return this.cachedString;
	}

	/// <summary>
	/// Updates the arguments through SetObjs, then returns the possibly refreshed cache.
	/// </summary>
	public string ToString(T1 Obj1, T2 Obj2)
	{
		this.SetObjs(Obj1, Obj2);
		return this.cachedString;
	}
}

public class PLCachedFormatString<T1, T2, T3>
{
	private T1		obj1;
	private T2		obj2;
	private T3		obj3;
	private bool	hasObjs;
	private string	format = string.Empty;
	private string	cachedString = string.Empty;

	public PLCachedFormatString()
	{
	}

	public PLCachedFormatString(string inFormat)
	{
		this.format = inFormat;
	}

	public PLCachedFormatString(string inFormat, T1 inObj1, T2 inObj2, T3 inObj3)
	{
		this.format = inFormat;
		this.obj1 = inObj1;
		this.obj2 = inObj2;
		this.obj3 = inObj3;
		// As in the two-argument form, the cache is filled only when every argument and the format
		// are non-null.
		if(this.obj1 != null && this.obj2 != null && this.obj3 != null && this.format != null)
		{
			this.cachedString = string.Format(this.format, this.obj1, this.obj2, this.obj3);
		}
	}

	public string Format
	{
		get { return this.format; }
		set
		{
			if(value != this.format)
			{
				this.format = value;
				if(this.obj1 != null && this.obj2 != null && this.obj3 != null)
				{
					this.cachedString = string.Format(this.format, this.obj1, this.obj2, this.obj3);
				}
			}
		}
	}

	public void SetObjs(T1 Obj1, T2 Obj2, T3 Obj3)
	{
		// Same change detection as the two-argument SetObjs, extended to three arguments.
		bool changed = !this.hasObjs;
		if(this.obj1 == null || !this.obj1.Equals(Obj1))
		{
			this.obj1 = Obj1;
			changed = true;
		}
		if(this.obj2 == null || !this.obj2.Equals(Obj2))
		{
			this.obj2 = Obj2;
			changed = true;
		}
		if(this.obj3 == null || !this.obj3.Equals(Obj3))
		{
			this.obj3 = Obj3;
			changed = true;
		}
		if(changed)
		{
			this.hasObjs = true;
			this.cachedString = string.Format(this.format, this.obj1, this.obj2, this.obj3);
		}
	}

	public override string ToString()
	{
		return this.cachedString;
	}

	public string ToString(T1 Obj1, T2 Obj2, T3 Obj3)
	{
		this.SetObjs(Obj1, Obj2, Obj3);
		return this.cachedString;
	}
}

public class PLCachedFormatString<T1, T2, T3, T4>
{
	private T1		obj1;
	private T2		obj2;
	private T3		obj3;
	private T4		obj4;
	private bool	hasObjs;
	private string	format = string.Empty;
	private string	cachedString = string.Empty;

	public PLCachedFormatString()
	{
	}

	public PLCachedFormatString(string inFormat)
	{
		this.format = inFormat;
	}

	public PLCachedFormatString(string inFormat, T1 inObj1, T2 inObj2, T3 inObj3, T4 inObj4)
	{
		this.format = inFormat;
		this.obj1 = inObj1;
		this.obj2 = inObj2;
		this.obj3 = inObj3;
		this.obj4 = inObj4;
		if(this.obj1 != null && this.obj2 != null && this.obj3 != null && this.obj4 != null && this.format != null)
		{
			this.cachedString = string.Format(this.format, this.obj1, this.obj2, this.obj3, this.obj4);
		}
	}

	public string Format
	{
		get { return this.format; }
		set
		{
			if(value != this.format)
			{
				this.format = value;
				if(this.obj1 != null && this.obj2 != null && this.obj3 != null && this.obj4 != null)
				{
					this.cachedString = string.Format(this.format, this.obj1, this.obj2, this.obj3, this.obj4);
				}
			}
		}
	}

	public void SetObjs(T1 Obj1, T2 Obj2, T3 Obj3, T4 Obj4)
	{
		// Same change detection extended to four arguments: any one unequal argument triggers a
		// full reformat.
		bool changed = !this.hasObjs;
		if(this.obj1 == null || !this.obj1.Equals(Obj1))
		{
			this.obj1 = Obj1;
			changed = true;
		}
		if(this.obj2 == null || !this.obj2.Equals(Obj2))
		{
			this.obj2 = Obj2;
			changed = true;
		}
		if(this.obj3 == null || !this.obj3.Equals(Obj3))
		{
			this.obj3 = Obj3;
			changed = true;
		}
		if(this.obj4 == null || !this.obj4.Equals(Obj4))
		{
			this.obj4 = Obj4;
			changed = true;
		}
		if(changed)
		{
			this.hasObjs = true;
			this.cachedString = string.Format(this.format, this.obj1, this.obj2, this.obj3, this.obj4);
		}
	}

	public override string ToString()
	{
		return this.cachedString;
	}

	public string ToString(T1 Obj1, T2 Obj2, T3 Obj3, T4 Obj4)
	{
		this.SetObjs(Obj1, Obj2, Obj3, Obj4);
		return this.cachedString;
	}
}
