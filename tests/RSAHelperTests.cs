/*
 * Tests the RSA helper through the dependency-injection registration from AddRSAServices, using an
 * empty configuration. They check that the helper is scoped, that text survives an Encrypt then
 * Decrypt round trip, and that bad cipher input throws. Each test resolves the helper from its own
 * scope.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.RSAAuthentication.Business.Tests;

public class RSAHelperTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so each test gets a fresh provider.
    /// </summary>
    private readonly ServiceProvider _provider = new ServiceCollection().AddRSAServices(new ConfigurationBuilder().Build()).BuildServiceProvider();

    [Fact]
    public void AddRSAServices_RegistersScopedRSAHelper()
    {
        using var first = _provider.CreateScope();
        using var second = _provider.CreateScope();
        var helper = Assert.IsType<RSAHelper>(first.ServiceProvider.GetRequiredService<IRSAHelper>());
        // Resolving twice in one scope returns the same object, while another scope gets a
        // different one. So the helper is scoped, not a singleton or transient.
        Assert.Same(helper, first.ServiceProvider.GetRequiredService<IRSAHelper>());
        Assert.NotSame(helper, second.ServiceProvider.GetRequiredService<IRSAHelper>());
    }

    [Fact]
    public void Decrypt_ReturnsTextThatEncryptGaveBase64CipherFor()
    {
        using var scope = _provider.CreateScope();
        var helper = scope.ServiceProvider.GetRequiredService<IRSAHelper>();
        var cipher = helper.Encrypt("Grüße, Ελλάδα 😀");
        // RSA ciphertext is as long as the key modulus, so 256 bytes means a 2048-bit key. The
        // mixed-script text with an emoji checks that multi-byte characters round-trip.
        Assert.Equal(256, Convert.FromBase64String(cipher).Length);
        Assert.Equal("Grüße, Ελλάδα 😀", helper.Decrypt(cipher));
    }

    [Fact]
    public void Decrypt_ThrowsOnInvalidOrNonBase64Cipher()
    {
        using var scope = _provider.CreateScope();
        var helper = scope.ServiceProvider.GetRequiredService<IRSAHelper>();
        // The right length is not enough: a block that Encrypt did not produce fails decryption,
        // while text that is not Base64 fails before any decryption.
        Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => helper.Decrypt(Convert.ToBase64String(new byte[256])));
        Assert.Throws<FormatException>(() => helper.Decrypt("not base64!"));
    }
}
