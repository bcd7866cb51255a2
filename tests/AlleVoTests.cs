/*
 * Checks caption lookup on an in-memory list.
 */
using System.Collections.Generic;
using AlleVo;
using P7DataCenter.CustomClasses;
using Xunit;

namespace PodosatTests
{
    public class AlleVoTests
    {
        [Fact]
        public void CaptionIsFoundByFamilyAndCodeElseNotFound()
        {
            // Both entries share the code "home", so the two different results show the lookup
            // keys on family as well as code; a pair with no match yields the text "Not found".
            var captions = new List<CaptionVM>
            {
                new CaptionVM { Family = "display", Code = "home", Display = "Accueil" },
                new CaptionVM { Family = "menu-button", Code = "home", Display = "ACCUEIL" },
            };
            Assert.Equal("ACCUEIL", MultiLanguageHelper.GetCaption(captions, "menu-button", "home"));
            Assert.Equal("Accueil", MultiLanguageHelper.GetCaption(captions, "display", "home"));
            Assert.Equal("Not found", MultiLanguageHelper.GetCaption(captions, "display", "patients"));
        }
    }
}
