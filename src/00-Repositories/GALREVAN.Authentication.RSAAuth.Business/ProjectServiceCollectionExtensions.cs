/*
 * Registers RSAHelper as the scoped IRSAHelper, so each dependency-injection scope builds its own
 * helper and loads both keys anew.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.RSAAuthentication.Business;

public static class ProjectServiceCollectionExtensions
{
    public static IServiceCollection AddRSAServices(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddScoped<IRSAHelper, RSAHelper>();
        return services;
    }
}
