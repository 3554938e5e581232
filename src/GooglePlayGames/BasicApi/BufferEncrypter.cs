/*
 * Declares a delegate type that takes a boolean flag and a byte array and returns bytes.
 */
namespace GooglePlayGames.BasicApi
{
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
