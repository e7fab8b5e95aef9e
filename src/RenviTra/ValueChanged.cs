namespace RenviTra
{
	/// <summary>
	/// Handler signature that passes the sender and the new integer value.
	/// </summary>
	public delegate void ValueChangedEventHandler(object Sender, int val);
}
