/// <summary>
/// A value carried between cooking steps (GameManager.Data) or saved in UserData. It is held as
/// text, so one step may store a string and the next read it as a number. An empty value reads as
/// 0, or "0" as a string, which the steps take as "entered on its own".
/// </summary>
public class DataValue
{
	protected string mValue = "0";

	public static implicit operator DataValue(int value)
	{
		return new DataValue { mValue = value.ToString() };
	}

	public static implicit operator DataValue(byte value)
	{
		return new DataValue { mValue = value.ToString() };
	}

	public static implicit operator DataValue(string value)
	{
		return new DataValue { mValue = value ?? "0" };
	}

	/// <summary>
	/// Text that is not a number reads as 0.
	/// </summary>
	public static explicit operator int(DataValue value)
	{
		int result;
		int.TryParse(value.mValue, out result);
		return result;
	}

	public static explicit operator byte(DataValue value)
	{
		byte result;
		byte.TryParse(value.mValue, out result);
		return result;
	}

	public static explicit operator string(DataValue value)
	{
		return value.mValue;
	}
}
