/*
 * Builds the RSA services from an empty configuration in one scope, then prints the encrypted or
 * decrypted form of the second argument.
 */
using GALREVAN.RSAAuthentication.Business;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using var provider = new ServiceCollection().AddRSAServices(new ConfigurationBuilder().Build()).BuildServiceProvider();
using var scope = provider.CreateScope();
var rsa = scope.ServiceProvider.GetRequiredService<IRSAHelper>();
// Any first argument other than "encrypt" means decrypt.
Console.WriteLine(args[0] == "encrypt" ? rsa.Encrypt(args[1]) : rsa.Decrypt(args[1]));
