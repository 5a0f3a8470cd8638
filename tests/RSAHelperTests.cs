using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.RSAAuthentication.Business.Tests;

public class RSAHelperTests
{
    private readonly ServiceProvider _provider = new ServiceCollection().AddRSAServices(new ConfigurationBuilder().Build()).BuildServiceProvider();

    private IRSAHelper Resolve(IServiceScope scope) => scope.ServiceProvider.GetRequiredService<IRSAHelper>();

    [Fact]
    public void AddRSAServices_RegistersScopedRSAHelper()
    {
        using var first = _provider.CreateScope();
        using var second = _provider.CreateScope();
        var helper = Assert.IsType<RSAHelper>(Resolve(first));
        Assert.Same(helper, Resolve(first));
        Assert.NotSame(helper, Resolve(second));
    }

    [Fact]
    public void Decrypt_ReturnsTextThatEncryptGaveBase64CipherFor()
    {
        using var scope = _provider.CreateScope();
        var helper = Resolve(scope);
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
        var helper = Resolve(scope);
        var bytes = Convert.FromBase64String(helper.Encrypt("password"));
        bytes[10] ^= 1;
        Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => helper.Decrypt(Convert.ToBase64String(bytes)));
        Assert.Throws<FormatException>(() => helper.Decrypt("not base64!"));
    }
}
