using System;
using System.Reflection;

namespace Brivilor.Core.Helpers;

public static class EnvironmentHelper
{
    static Environment? _environment;
    
    public static Environment Environment
    {
        get
        {
            if (_environment != null)
                return _environment.Value;

#if DEVELOPMENT
                    _environment = Environment.Development;
#elif STAGING
                    _environment = Environment.Staging;
#elif PRODUCTION
            _environment = Environment.Production;
#endif

            if (_environment == null)
            {
                throw new Exception(
                    $"Afin de déterminer l'environnement d'exécution (Development/Staging/Production), il est nécessaire de déclarer le symbole de conpilation correspondant dans l'assembly [{Assembly.GetExecutingAssembly()}] ");
            }

            return _environment.Value;
        }
    }
}
