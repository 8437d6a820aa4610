/*
 * Switches the localized string dictionary. Load picks German for any code starting with "de" and
 * English otherwise. It caches the chosen dictionary in Resources and its culture in Name, then
 * makes it the only merged dictionary of the passed ResourceDictionary.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PrisaTix
{
    static class Language
    {
        public static string Name { get; private set; }

        public static ResourceDictionary Resources { get; private set; }

        public static void Load(string language, ResourceDictionary resources)
        {
            // The check is case-sensitive, so "de-AT" gives German and "DE" or "fr" give English;
            // a null language throws.
            if (language.StartsWith("de"))
            {
                // The file is loaded only when switching, so repeated calls reuse the cached
                // dictionary.
                if (Name != "de-DE")
                {
                    Name = "de-DE";
                    Resources = new ResourceDictionary();
                    Resources.Source = new Uri("pack://application:,,,/ValtaRa-Tool_MCU-MODULAR;component/Resources/Language_de-DE.xaml");
                }
                // Clearing first leaves exactly one merged dictionary.
                resources.MergedDictionaries.Clear();
                resources.MergedDictionaries.Add(Resources);
            }

            else
            {
                // On the first English call, the dictionary already merged at index 0 is adopted
                // instead of being loaded, so resources must hold at least one merged dictionary.
                if (Resources == null)
                {
                    Name = "en-US";
                    Resources = resources.MergedDictionaries[0];
                }

                else if (Name != "en-US")
                {
                    Name = "en-US";
                    Resources = new ResourceDictionary();
                    Resources.Source = new Uri("pack://application:,,,/ValtaRa-Tool_MCU-MODULAR;component/Resources/Language_en-US.xaml");
                }
                resources.MergedDictionaries.Clear();
                resources.MergedDictionaries.Add(Resources);
            }

        }
    }
}
