/*
 * Holds a FieldInfo and a value for it as an entry whose Kind is ReflectedField. CopyFrom takes
 * both from another entry of the same kind, and Clone builds a new entry sharing the same value
 * object and FieldInfo; both also carry over the alr value.
 */
using System.Reflection;

internal sealed class ReflectedFieldEntry : UnsetValue
{
	private object fieldValue;

	private FieldInfo fieldInfo;

	public ReflectedFieldEntry()
	{
	}

    public object GetValue()
	{
		return this.fieldValue;
	}

	public void SetValue(object value)
	{
		this.fieldValue = value;
	}
    public FieldInfo GetField()
	{
		return this.fieldInfo;
	}

    public void SetField(FieldInfo value)
	{
		this.fieldInfo = value;
	}

    public override ValueKind Kind()
	{
		return ValueKind.ReflectedField;
	}

	public override CopyableValue CopyFrom(CopyableValue other)
	{
		// alr is copied before the kind check, so a call that throws on another kind has still
		// changed it.
		this.alr(other.alr());
		ValueKind id = other.Kind();
		if (id == ValueKind.ReflectedField)
		{
            this.SetValue(((ReflectedFieldEntry)other).GetValue());
			this.SetField(((ReflectedFieldEntry)other).GetField());
		}
		else
		{
			switch (id)
			{
				default:
                    throw new System.ArgumentOutOfRangeException();
			}
		}
		return this;
	}

	public override CopyableValue Clone()
	{
		ReflectedFieldEntry expression2 = new ReflectedFieldEntry();
		expression2.SetValue(this.fieldValue);
		expression2.SetField(this.fieldInfo);
		expression2.alr(this.alr());
		return expression2;
	}
}
