namespace GALREVAN.RSAAuthentication.Business
{
    /// <summary>
    /// Decrypt(Encrypt(text)) returns text; plaintext is UTF-8 and ciphertext is Base64.
    /// </summary>
    public interface IRSAHelper
    {
        #region RSA Interface for Encrytion

        /// <summary>
        /// Encrypt RSA
        /// </summary>
        /// <param name="text">Text for Encyption</param>
        /// <returns></returns>
        string Encrypt(string text);
        /// <summary>
        /// Decyrpt RSA
        /// </summary>
        /// <param name="encrypted">Cipher text</param>
        /// <returns></returns>
        string Decrypt(string encrypted);
        #endregion
    }
}
