/*
 * Callback signature that takes a bool flag and a byte array and returns a byte array.
 */
namespace GooglePlayGames.BasicApi
{
	public delegate byte[] BufferEncrypter (bool encrypt, byte[] data);
}
