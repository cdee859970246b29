// Stand-in for the anti-cheat add-on: ObscuredInt, here a plain int with no encoding.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// An int that converts to and from int; the arithmetic and comparisons go through the int.
	/// </summary>
	public struct ObscuredInt
	{
		readonly int value;

		ObscuredInt(int value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
		public static implicit operator int(ObscuredInt value) => value.value;
		public static ObscuredInt operator ++(ObscuredInt a) => new ObscuredInt(a.value + 1);
		public static ObscuredInt operator --(ObscuredInt a) => new ObscuredInt(a.value - 1);
		public static ObscuredInt operator +(ObscuredInt a, ObscuredInt b) => new ObscuredInt(a.value + b.value);
		public static ObscuredInt operator -(ObscuredInt a, ObscuredInt b) => new ObscuredInt(a.value - b.value);

		public override string ToString() => value.ToString();
	}
}
