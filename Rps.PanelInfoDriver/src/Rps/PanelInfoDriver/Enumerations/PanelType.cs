/*
 * Maps each ProductIds value to a display name and a PanelFamily through one static dictionary
 * built when the class is first used. Each entry is a single shared PanelType instance, so a
 * lookup returns the same object every time rather than a copy.
 */
using System.Collections.Generic;
using Ixdalin.Core.Enumerations;
using ServiceModel.Enumerations;

namespace Rps.PanelInfoDriver.Enumerations
{
    public class PanelType
    {
        public PanelType(string name, PanelFamily panelFamily)
        {
            Name = name;
            PanelFamily = panelFamily;
        }

        public string Name { get; set; }

        public PanelFamily PanelFamily { get; set; }

        /// <summary>
        /// Only the twelve listed products are present, so using the indexer with any other
        /// ProductIds value throws KeyNotFoundException. DemoPanel is grouped with the GV4Step4
        /// family. Because Name and PanelFamily have public setters, a change to a returned entry
        /// is seen by every later lookup.
        /// </summary>
        public static readonly Dictionary<ProductIds, PanelType> PanelTypes = new Dictionary<ProductIds, PanelType>
        {
            { ProductIds.Gv4Step3_7212, new PanelType("7212 GV4 Step3", PanelFamily.GV4Step3) },
            { ProductIds.Gv4Step3_7412, new PanelType("7412 GV4 Step3", PanelFamily.GV4Step3) },
            { ProductIds.Gv4Step3_9412, new PanelType("9412 GV4 Step3", PanelFamily.GV4Step3) },
            { ProductIds.Gv4Step4_7412, new PanelType("7412 GV4 Step4", PanelFamily.GV4Step4) },
            { ProductIds.Gv4Step4_9412, new PanelType("9412 GV4 Step4", PanelFamily.GV4Step4) },
            { ProductIds.B3512, new PanelType("B3512 US1B", PanelFamily.US1B) },
            { ProductIds.B4512, new PanelType("B4512 US1B", PanelFamily.US1B) },
            { ProductIds.B5512, new PanelType("B5512 US1B", PanelFamily.US1B) },
            { ProductIds.B6512, new PanelType("B6512 US1B", PanelFamily.US1B) },
            { ProductIds.B8512, new PanelType("B8512 US1A", PanelFamily.US1A) },
            { ProductIds.B9512, new PanelType("B9512 US1A", PanelFamily.US1A) },
            { ProductIds.DemoPanel, new PanelType("Demo Panel", PanelFamily.GV4Step4) }
        };
    }
}
