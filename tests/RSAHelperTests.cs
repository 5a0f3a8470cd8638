using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.RSAAuthentication.Business.Tests;

public class RSAHelperTests
{
    private readonly ServiceProvider _provider = new ServiceCollection().AddRSAServices(new ConfigurationBuilder().Build()).BuildServiceProvider();

    [Fact]
    public void AddRSAServices_RegistersScopedRSAHelper()
    {
        using var first = _provider.CreateScope();
        using var second = _provider.CreateScope();
        var helper = Assert.IsType<RSAHelper>(first.ServiceProvider.GetRequiredService<IRSAHelper>());
        Assert.Same(helper, first.ServiceProvider.GetRequiredService<IRSAHelper>());
        Assert.NotSame(helper, second.ServiceProvider.GetRequiredService<IRSAHelper>());
    }

    [Fact]
    public void Decrypt_ReturnsTextThatEncryptGaveBase64CipherFor()
    {
        using var scope = _provider.CreateScope();
        var helper = scope.ServiceProvider.GetRequiredService<IRSAHelper>();
        foreach (var text in new[] { "", "password", "Grüße, Ελλάδα 😀" })
        {
            var cipher = helper.Encrypt(text);
            Assert.Equal(256, Convert.FromBase64String(cipher).Length);
            Assert.NotEqual(text, cipher);
            Assert.Equal(text, helper.Decrypt(cipher));
        }
    }

    [Fact]
    public void Decrypt_ThrowsOnTamperedOrNonBase64Cipher()
    {
        using var scope = _provider.CreateScope();
        var helper = scope.ServiceProvider.GetRequiredService<IRSAHelper>();
        var bytes = Convert.FromBase64String(helper.Encrypt("password"));
        bytes[10] ^= 1;
        Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => helper.Decrypt(Convert.ToBase64String(bytes)));
        Assert.Throws<FormatException>(() => helper.Decrypt("not base64!"));
    }
}
