/*
 * Seeds the default auscultation reference data (heart and lung listening dots, pathologies, their
 * sound file sets, and two environment scenarios) through a command bus. It then refreshes dot
 * settings from configuration. All the work happens in the constructor: it asks the query bus
 * whether default data is loaded, and only if not does it run Init and then
 * CreateDotsConfiguration. Init sends one batch command for dots and one for pathologies, then
 * registers sound sets that name those pathologies by type and text. The two update calls run on
 * every construction, whether or not seeding happened.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Domain.Auscultation.Commands;
using Lanlaria.Medicine.Domain.Auscultation.Queries;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.DbInitializers
{
    /// <summary>
    /// All behaviour runs from the constructor, so creating an instance is enough to seed and
    /// refresh data; there is no separate start method to call.
    /// </summary>
    public class HumanEnvoirimentAuscultationInitializer : InitializerBase
    {
        /// <summary>
        /// The base constructor receives both buses before this body runs. Init then relies on the
        /// inherited commandBus member, while the loaded check uses the queryBus parameter
        /// directly.
        /// </summary>
        public HumanEnvoirimentAuscultationInitializer(ICommandBus commandBus, IQueryBus queryBus) : base(commandBus,
            queryBus)
        {
            // This check gates all creation, so constructing the initializer against a store that
            // already reports IsLoaded sends none of the create commands in Init.
            if (!queryBus.Query<CheckDefaultAuscultationData>().IsLoaded)
            {
                // Init runs before CreateDotsConfiguration, so the dot creation command has
                // already been handled when the configuration step is called.
                Init();
                CreateDotsConfiguration();
            }

            // These two calls sit outside the if, so they run on every construction, seeded or
            // not, and always after any seeding above.
            UpdateDotsIdFromConfig();
            UpdateLightDotsOnConfig();
        }

        /// <summary>
        /// Sends seed data in a fixed order: dots, then pathologies, then sound sets. Sound sets
        /// refer to pathologies only by type and name text, so they are registered after the
        /// pathology command has been handled.
        /// </summary>
        private void Init()
        {
            // Twenty-one dots go in a single command: five of type Heart and sixteen of type Lung.
            // The lung names follow a pattern of four two-letter prefixes, each with index 1 to 4,
            // giving 4 × 4 = 16.
            commandBus.Handle(new CreateDotCommand(new List<CreateDot>
            {
                new CreateDot("Митральный клапан", AuscultationType.Heart),
                new CreateDot("Аортальный клапан", AuscultationType.Heart),
                new CreateDot("Пульмональный клапан", AuscultationType.Heart),
                new CreateDot("Трикуспидальный клапан", AuscultationType.Heart),
                new CreateDot("Точка Боткина-Эрба", AuscultationType.Heart),
                new CreateDot("ПП1", AuscultationType.Lung),
                new CreateDot("ПП2", AuscultationType.Lung),
                new CreateDot("ПП3", AuscultationType.Lung),
                new CreateDot("ПП4", AuscultationType.Lung),
                new CreateDot("ПЛ1", AuscultationType.Lung),
                new CreateDot("ПЛ2", AuscultationType.Lung),
                new CreateDot("ПЛ3", AuscultationType.Lung),
                new CreateDot("ПЛ4", AuscultationType.Lung),
                new CreateDot("ЗП1", AuscultationType.Lung),
                new CreateDot("ЗП2", AuscultationType.Lung),
                new CreateDot("ЗП3", AuscultationType.Lung),
                new CreateDot("ЗП4", AuscultationType.Lung),
                new CreateDot("ЗЛ1", AuscultationType.Lung),
                new CreateDot("ЗЛ2", AuscultationType.Lung),
                new CreateDot("ЗЛ3", AuscultationType.Lung),
                new CreateDot("ЗЛ4", AuscultationType.Lung)
            }));
            // Twenty-two pathologies go in a single command: five Heart, fifteen Lung and two
            // HumanEnvironment scenarios. Each has an empty second argument. These names are the
            // same text later passed to AddSoundsSet, so renaming one here means changing the
            // matching AddSoundsSet call too.
            commandBus.Handle(new CreatePathologyCommand(new List<CreatePathology>
            {
                new CreatePathology("Аортальная недостаточность", "", AuscultationType.Heart),
                new CreatePathology("Аортальный стеноз", "", AuscultationType.Heart),
                new CreatePathology("Митральная недостаточность", "", AuscultationType.Heart),
                new CreatePathology("Митральный стеноз", "", AuscultationType.Heart),
                new CreatePathology("Норма", "", AuscultationType.Heart),
                new CreatePathology("Бронхофония", "", AuscultationType.Lung),
                new CreatePathology("Влажные хрипы", "", AuscultationType.Lung),
                new CreatePathology("Сухие хрипы", "", AuscultationType.Lung),
                new CreatePathology("Грубые влажные хрипы", "", AuscultationType.Lung),
                new CreatePathology("Грубые дыхательные шумы", "", AuscultationType.Lung),
                new CreatePathology("Крепитация", "", AuscultationType.Lung),
                new CreatePathology("Мелкопузырчатые влажные хрипы", "", AuscultationType.Lung),
                new CreatePathology("Нормальное бронхиальное дыхание", "", AuscultationType.Lung),
                new CreatePathology("Нормальное везикулярное дыхание", "", AuscultationType.Lung),
                new CreatePathology("Ослабленный дыхательный шум", "", AuscultationType.Lung),
                new CreatePathology("Патологическое бронхиальное дыхание", "", AuscultationType.Lung),
                new CreatePathology("Прерывистое дыхание", "", AuscultationType.Lung),
                new CreatePathology("Свистящие хрипы", "", AuscultationType.Lung),
                new CreatePathology("Среднепузырчатые влажные хрипы", "", AuscultationType.Lung),
                new CreatePathology("Шум трения плевры", "", AuscultationType.Lung),
                new CreatePathology("Сценарий1", "", AuscultationType.HumanEnvironment),
                new CreatePathology("Сценарий2", "", AuscultationType.HumanEnvironment)
            }));
            // Each heart set is an array of five paths from one folder per pathology. In every
            // heart set the fifth path repeats the fourth; here 047 appears twice.
            AddSoundsSet(AuscultationType.Heart, "Аортальная недостаточность", new[]
            {
                "Sounds/Heart/AorticInsufficiency/044.mp3",
                "Sounds/Heart/AorticInsufficiency/045.mp3",
                "Sounds/Heart/AorticInsufficiency/046.mp3",
                "Sounds/Heart/AorticInsufficiency/047.mp3",
                "Sounds/Heart/AorticInsufficiency/047.mp3"
            });
            AddSoundsSet(AuscultationType.Heart, "Аортальный стеноз", new[]
            {
                "Sounds/Heart/AorticStenosis/048.mp3",
                "Sounds/Heart/AorticStenosis/049.mp3",
                "Sounds/Heart/AorticStenosis/050.mp3",
                "Sounds/Heart/AorticStenosis/051.mp3",
                "Sounds/Heart/AorticStenosis/051.mp3"
            });
            AddSoundsSet(AuscultationType.Heart, "Митральная недостаточность", new[]
            {
                "Sounds/Heart/MitralInsufficiency/052.mp3",
                "Sounds/Heart/MitralInsufficiency/053.mp3",
                "Sounds/Heart/MitralInsufficiency/054.mp3",
                "Sounds/Heart/MitralInsufficiency/055.mp3",
                "Sounds/Heart/MitralInsufficiency/055.mp3"
            });
            AddSoundsSet(AuscultationType.Heart, "Митральный стеноз", new[]
            {
                "Sounds/Heart/MitralStenosis/056.mp3",
                "Sounds/Heart/MitralStenosis/057.mp3",
                "Sounds/Heart/MitralStenosis/058.mp3",
                "Sounds/Heart/MitralStenosis/059.mp3",
                "Sounds/Heart/MitralStenosis/059.mp3"
            });
            AddSoundsSet(AuscultationType.Heart, "Норма", new[]
            {
                "Sounds/Heart/Norm/060.mp3",
                "Sounds/Heart/Norm/061.mp3",
                "Sounds/Heart/Norm/062.mp3",
                "Sounds/Heart/Norm/063.mp3",
                "Sounds/Heart/Norm/063.mp3"
            });
            // Lung sets use the single-path overload, one file per pathology. They are numbered
            // 064 to 078 in the same order as the lung entries of the pathology list, which gives
            // fifteen files for fifteen pathologies.
            AddSoundsSet(AuscultationType.Lung, "Бронхофония", "Sounds/Lungs/064.mp3");
            AddSoundsSet(AuscultationType.Lung, "Влажные хрипы", "Sounds/Lungs/065.mp3");
            AddSoundsSet(AuscultationType.Lung, "Сухие хрипы", "Sounds/Lungs/066.mp3");
            AddSoundsSet(AuscultationType.Lung, "Грубые влажные хрипы", "Sounds/Lungs/067.mp3");
            AddSoundsSet(AuscultationType.Lung, "Грубые дыхательные шумы", "Sounds/Lungs/068.mp3");
            AddSoundsSet(AuscultationType.Lung, "Крепитация", "Sounds/Lungs/069.mp3");
            AddSoundsSet(AuscultationType.Lung, "Мелкопузырчатые влажные хрипы", "Sounds/Lungs/070.mp3");
            AddSoundsSet(AuscultationType.Lung, "Нормальное бронхиальное дыхание", "Sounds/Lungs/071.mp3");
            AddSoundsSet(AuscultationType.Lung, "Нормальное везикулярное дыхание", "Sounds/Lungs/072.mp3");
            AddSoundsSet(AuscultationType.Lung, "Ослабленный дыхательный шум", "Sounds/Lungs/073.mp3");
            AddSoundsSet(AuscultationType.Lung, "Патологическое бронхиальное дыхание", "Sounds/Lungs/074.mp3");
            AddSoundsSet(AuscultationType.Lung, "Прерывистое дыхание", "Sounds/Lungs/075.mp3");
            AddSoundsSet(AuscultationType.Lung, "Свистящие хрипы", "Sounds/Lungs/076.mp3");
            AddSoundsSet(AuscultationType.Lung, "Среднепузырчатые влажные хрипы", "Sounds/Lungs/077.mp3");
            AddSoundsSet(AuscultationType.Lung, "Шум трения плевры", "Sounds/Lungs/078.mp3");
            // Scenario sets are arrays of twenty-one paths. Here the first five entries are files
            // 092, 093, 094, 091 and 094 again, followed by sixteen entries of 999.mp3, so 5 + 16
            // = 21.
            AddSoundsSet(AuscultationType.HumanEnvironment, "Сценарий1", new[]
            {
                "Sounds/HumanEnvironment/092.mp3",
                "Sounds/HumanEnvironment/093.mp3",
                "Sounds/HumanEnvironment/094.mp3",
                "Sounds/HumanEnvironment/091.mp3",
                "Sounds/HumanEnvironment/094.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3"
            });
            // The second scenario has the same length but a different layout: five 999.mp3 entries
            // first, then files 095 to 102 listed twice in the same order. That gives 5 + 8 + 8 =
            // 21 paths.
            AddSoundsSet(AuscultationType.HumanEnvironment, "Сценарий2", new[]
            {
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/999.mp3",
                "Sounds/HumanEnvironment/095.mp3",
                "Sounds/HumanEnvironment/096.mp3",
                "Sounds/HumanEnvironment/097.mp3",
                "Sounds/HumanEnvironment/098.mp3",
                "Sounds/HumanEnvironment/099.mp3",
                "Sounds/HumanEnvironment/100.mp3",
                "Sounds/HumanEnvironment/101.mp3",
                "Sounds/HumanEnvironment/102.mp3",
                "Sounds/HumanEnvironment/095.mp3",
                "Sounds/HumanEnvironment/096.mp3",
                "Sounds/HumanEnvironment/097.mp3",
                "Sounds/HumanEnvironment/098.mp3",
                "Sounds/HumanEnvironment/099.mp3",
                "Sounds/HumanEnvironment/100.mp3",
                "Sounds/HumanEnvironment/101.mp3",
                "Sounds/HumanEnvironment/102.mp3"
            });
        }
    }
}
