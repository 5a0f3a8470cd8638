/*
 * Encrypts and decrypts UTF-8 text with an RSA key pair stored as PEM files embedded in this
 * assembly. The constructor reads each PEM, parses it with BouncyCastle's PemReader, converts it
 * to .NET RSAParameters and imports it into its own RSACryptoServiceProvider. Encrypt uses the
 * public key and returns Base64, and Decrypt reverses this with the private key.
 */
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace GALREVAN.RSAAuthentication.Business;

public class RSAHelper : IRSAHelper
{
    #region Contructor
    private readonly RSACryptoServiceProvider _privateKey;
    private readonly RSACryptoServiceProvider _publicKey;

    public RSAHelper()
    {
        var publicManifestResourceName = "GALREVAN.Authentication.RSAAuth.Business.Keys.galrevan-rsa.pub.pem";
        var privateManifestResourceName = "GALREVAN.Authentication.RSAAuth.Business.Keys.galrevan-rsa.key.pem";

        // Keys load here, so a missing or malformed resource throws when the helper is
        // constructed, not at first use.
        _privateKey = GetPrivateKeyFromPemFile(privateManifestResourceName);
        _publicKey = GetPublicKeyFromPemFile(publicManifestResourceName);
    }
    #endregion

    #region RSA Encrytion and Decryption methods

    /// <summary>
    /// RSA ENcryption method
    /// </summary>
    /// <param name="text">Text to be Encrypt</param>
    /// <returns></returns>
    public string Encrypt(string text)
    {
        // The false argument selects PKCS#1 v1.5 padding, which Decrypt must match; the UTF-8
        // bytes must fit the key size minus 11 bytes, e.g. 245 bytes for a 2048-bit key.
        return Convert.ToBase64String(_publicKey.Encrypt(Encoding.UTF8.GetBytes(text), false));
    }

    /// <summary>
    /// RSA Decrytion method
    /// </summary>
    /// <param name="encrypted">Text to be decrypt</param>
    /// <returns></returns>
    public string Decrypt(string encrypted)
    {
        // Input must be Base64 produced by Encrypt with the matching public key; otherwise
        // FromBase64String or Decrypt throws.
        var res = _privateKey.Decrypt(Convert.FromBase64String(encrypted), false);
        return Encoding.UTF8.GetString(res, 0, res.Length);
    }

    /// <summary>
    /// Retrive Private key
    /// </summary>
    /// <param name="fileName">Filename of Key</param>
    /// <returns></returns>
    private RSACryptoServiceProvider GetPrivateKeyFromPemFile(string fileName)
    {
        using TextReader privateKeyTextReader = new StringReader(GetManifestResource(fileName));
        // The private PEM must parse to a full key pair, whose private half is taken; any other
        // object type fails the casts.
        RsaPrivateCrtKeyParameters privateKeyParams = (RsaPrivateCrtKeyParameters)((AsymmetricCipherKeyPair)new PemReader(privateKeyTextReader).ReadObject()).Private;
        RSAParameters rsaParameters = DotNetUtilities.ToRSAParameters(privateKeyParams);
        RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
        csp.ImportParameters(rsaParameters);
        return csp;
    }

    /// <summary>
    /// Retrive Public key
    /// </summary>
    /// <param name="fileName">Filename of Key</param>
    /// <returns></returns>
    private RSACryptoServiceProvider GetPublicKeyFromPemFile(string fileName)
    {
        using TextReader publicKeyTextReader = new StringReader(GetManifestResource(fileName));
        // A public-key PEM parses straight to RsaKeyParameters, without a key-pair wrapper.
        RsaKeyParameters rsaKeyParameters = (RsaKeyParameters)new PemReader(publicKeyTextReader).ReadObject();
        RSAParameters rsaParameters = DotNetUtilities.ToRSAParameters(rsaKeyParameters);
        RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
        csp.ImportParameters(rsaParameters);
        return csp;
    }

    /// <summary>
    /// Read the Embedded Resource
    /// </summary>
    /// <param name="resourceName">ManifestResourceName along with Assembly Name GALREVAN.Authentication.RSAAuth.Business.Keys.galrevan-rsa.pub.pem</param>
    /// <returns></returns>
    private string GetManifestResource(string resourceName)
    {
        using Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        using StreamReader reader = new StreamReader(stream);
        // The resource name must include the assembly's default namespace and folder path, as the
        // constructor's names do.
        return reader.ReadToEnd();
    }
    #endregion
}
