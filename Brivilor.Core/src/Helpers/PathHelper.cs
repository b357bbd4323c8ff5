using System;
using System.IO;

namespace Brivilor.Core.Helpers;

public static class PathHelper
{
    /// <summary>
    /// Crée tous les dossier d'une arborescence si il manque
    /// </summary>
    public static void EnsureDirectory(string path)
    {
        // On garde un chemin vide -> pas d'erreurr
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        var chemin = string.Empty;
        var tabDossier = path.Split(Path.DirectorySeparatorChar);

        // Certains fichier sont passé en chemin absolu avec un lette de lecteur
        // il ne faut pas re-ajouter de slash après le lecteur
        var premierElem = true;

        foreach (var dossier in tabDossier)
        {
            // The first segment gets a trailing separator, e.g. "C:" becomes "C:\".
            chemin = premierElem ? string.Format("{0}{1}", dossier, Path.DirectorySeparatorChar) : Path.Combine(chemin, dossier);

            if (!Directory.Exists(chemin))
            {
                Directory.CreateDirectory(chemin);
            }

            premierElem = false;
        }
    }
}
