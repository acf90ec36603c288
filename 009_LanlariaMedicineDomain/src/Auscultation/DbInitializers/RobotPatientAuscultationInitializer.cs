/*
 * Seeds the default auscultation data for the robot patient when the query bus reports it absent,
 * then runs two config-based updates on every construction. All work happens in the constructor
 * through the inherited command bus, so creating an instance writes to the store. Seeding follows
 * a fixed order: the dots, the pathologies, the sound sets that name those pathologies, and only
 * then CreateDotsConfiguration.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Domain.Auscultation.Commands;
using Lanlaria.Medicine.Domain.Auscultation.Queries;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.DbInitializers
{
    /// <summary>
    /// Derives from InitializerBase, whose constructor receives both buses before the body below
    /// runs.
    /// </summary>
    public class RobotPatientAuscultationInitializer : InitializerBase
    {
        /// <summary>
        /// Each new instance runs the check and both update calls; on a store without the defaults
        /// it also runs the full seeding.
        /// </summary>
        public RobotPatientAuscultationInitializer(ICommandBus commandBus, IQueryBus queryBus) : base(commandBus, queryBus)
        {
            // Only a false IsLoaded starts seeding, so a store that already holds the defaults is
            // not given a second set of dots numbered again from 1.
            if (queryBus.Query<CheckDefaultAuscultationData>().IsLoaded == false)
            {
                Init();
                // Stays inside the branch: it runs once, straight after Init, and is skipped
                // whenever the defaults were already there.
                CreateDotsConfiguration();
            }

            // Outside the if, so both calls run on every construction, after seeding when seeding
            // happened, and always in this order.
            UpdateDotsIdFromConfig();
            UpdateLightDotsOnConfig();
        }

        /// <summary>
        /// Sends two batch commands, dots first and then pathologies, and afterwards adds sound
        /// sets; each AddSoundsSet call names one of the pathologies created in the second command,
        /// spelled the same way.
        /// </summary>
        private void Init()
        {
            // The order of these twenty-one dots fixes their numbers: CreateDotCommandHandler
            // gives each dot its one-based position as DotId and DummyId. The five HeartInFront
            // dots get 1 to 5 and the sixteen Lungs dots 6 to 21, with ПП1 at 6, ПЛ1 at 10, ЗП1 at
            // 14 and ЗЛ1 at 18. Inserting or moving an entry shifts every later number.
            commandBus.Handle(new CreateDotCommand(new List<CreateDot>
            {
                new CreateDot("Митральный клапан",AuscultationType.HeartInFront),
                new CreateDot("Аортальный клапан",AuscultationType.HeartInFront),
                new CreateDot("Пульмональный клапан",AuscultationType.HeartInFront),
                new CreateDot("Трикуспидальный клапан",AuscultationType.HeartInFront),
                new CreateDot("Точка Боткина-Эрба",AuscultationType.HeartInFront),
                new CreateDot("ПП1",AuscultationType.Lungs),
                new CreateDot("ПП2",AuscultationType.Lungs),
                new CreateDot("ПП3",AuscultationType.Lungs),
                new CreateDot("ПП4",AuscultationType.Lungs),
                new CreateDot("ПЛ1",AuscultationType.Lungs),
                new CreateDot("ПЛ2",AuscultationType.Lungs),
                new CreateDot("ПЛ3",AuscultationType.Lungs),
                new CreateDot("ПЛ4",AuscultationType.Lungs),
                new CreateDot("ЗП1",AuscultationType.Lungs),
                new CreateDot("ЗП2",AuscultationType.Lungs),
                new CreateDot("ЗП3",AuscultationType.Lungs),
                new CreateDot("ЗП4",AuscultationType.Lungs),
                new CreateDot("ЗЛ1",AuscultationType.Lungs),
                new CreateDot("ЗЛ2",AuscultationType.Lungs),
                new CreateDot("ЗЛ3",AuscultationType.Lungs),
                new CreateDot("ЗЛ4",AuscultationType.Lungs)
            }));

            // Twenty-two pathologies, 5 HeartInFront, 15 Lungs and 2 Scenario, all with an empty
            // description; CreatePathologyCommandHandler saves the whole list in one commit.
            commandBus.Handle(new CreatePathologyCommand(new List<CreatePathology>
            {
                new CreatePathology("Аортальная недостаточность","",AuscultationType.HeartInFront),
                new CreatePathology("Аортальный стеноз","",AuscultationType.HeartInFront),
                new CreatePathology("Митральная недостаточность","",AuscultationType.HeartInFront),
                new CreatePathology("Митральный стеноз","",AuscultationType.HeartInFront),
                new CreatePathology("Норма","",AuscultationType.HeartInFront),
                new CreatePathology("Бронхофония","",AuscultationType.Lungs),
                new CreatePathology("Влажные хрипы","",AuscultationType.Lungs),
                new CreatePathology("Сухие хрипы","",AuscultationType.Lungs),
                new CreatePathology("Грубые влажные хрипы","",AuscultationType.Lungs),
                new CreatePathology("Грубые дыхательные шумы","",AuscultationType.Lungs),
                new CreatePathology("Крепитация","",AuscultationType.Lungs),
                new CreatePathology("Мелкопузырчатые влажные хрипы","",AuscultationType.Lungs),
                new CreatePathology("Нормальное бронхиальное дыхание","",AuscultationType.Lungs),
                new CreatePathology("Нормальное везикулярное дыхание","",AuscultationType.Lungs),
                new CreatePathology("Ослабленный дыхательный шум","",AuscultationType.Lungs),
                new CreatePathology("Патологическое бронхиальное дыхание","",AuscultationType.Lungs),
                new CreatePathology("Прерывистое дыхание","",AuscultationType.Lungs),
                new CreatePathology("Свистящие хрипы","",AuscultationType.Lungs),
                new CreatePathology("Среднепузырчатые влажные хрипы","",AuscultationType.Lungs),
                new CreatePathology("Шум трения плевры","",AuscultationType.Lungs),
                new CreatePathology("Сценарий1","",AuscultationType.Scenario),
                new CreatePathology("Сценарий2","",AuscultationType.Scenario)
            }));

            // Each heart set lists five paths, as many as the HeartInFront dots created above,
            // with the fourth file repeated as the fifth entry.
            AddSoundsSet(AuscultationType.HeartInFront, "Аортальная недостаточность",
                new string[]
                {
                    "Sounds/Heart/AorticInsufficiency/044.mp3",
                    "Sounds/Heart/AorticInsufficiency/045.mp3",
                    "Sounds/Heart/AorticInsufficiency/046.mp3",
                    "Sounds/Heart/AorticInsufficiency/047.mp3",
                    "Sounds/Heart/AorticInsufficiency/047.mp3"
                });

            // Same five-entry shape: 048 to 051, with 051 listed twice.
            AddSoundsSet(AuscultationType.HeartInFront, "Аортальный стеноз",
                new string[]
                {
                    "Sounds/Heart/AorticStenosis/048.mp3",
                    "Sounds/Heart/AorticStenosis/049.mp3",
                    "Sounds/Heart/AorticStenosis/050.mp3",
                    "Sounds/Heart/AorticStenosis/051.mp3",
                    "Sounds/Heart/AorticStenosis/051.mp3"
                });

            // 052 to 055, with the last file repeated as the fifth entry.
            AddSoundsSet(AuscultationType.HeartInFront, "Митральная недостаточность",
                new string[]
                {
                    "Sounds/Heart/MitralInsufficiency/052.mp3",
                    "Sounds/Heart/MitralInsufficiency/053.mp3",
                    "Sounds/Heart/MitralInsufficiency/054.mp3",
                    "Sounds/Heart/MitralInsufficiency/055.mp3",
                    "Sounds/Heart/MitralInsufficiency/055.mp3"
                });

            // 056 to 059, in the same layout.
            AddSoundsSet(AuscultationType.HeartInFront, "Митральный стеноз",
                new string[]
                {
                    "Sounds/Heart/MitralStenosis/056.mp3",
                    "Sounds/Heart/MitralStenosis/057.mp3",
                    "Sounds/Heart/MitralStenosis/058.mp3",
                    "Sounds/Heart/MitralStenosis/059.mp3",
                    "Sounds/Heart/MitralStenosis/059.mp3"
                });

            // These four Норма files, again with 063 listed twice, open both scenario sets below.
            AddSoundsSet(AuscultationType.HeartInFront, "Норма",
                new string[]
                {
                    "Sounds/Heart/Norm/060.mp3",
                    "Sounds/Heart/Norm/061.mp3",
                    "Sounds/Heart/Norm/062.mp3",
                    "Sounds/Heart/Norm/063.mp3",
                    "Sounds/Heart/Norm/063.mp3"
                });

            // Each Lungs pathology gets one path, passed as a single string rather than an array;
            // files 064 to 078 follow the order in which these pathologies were created.
            AddSoundsSet(AuscultationType.Lungs, "Бронхофония", "Sounds/Lungs/064.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Влажные хрипы", "Sounds/Lungs/065.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Сухие хрипы", "Sounds/Lungs/066.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Грубые влажные хрипы", "Sounds/Lungs/067.mp3");
            // 068 is also the file that Сценарий2 repeats for all of its lungs entries.
            AddSoundsSet(AuscultationType.Lungs, "Грубые дыхательные шумы", "Sounds/Lungs/068.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Крепитация", "Sounds/Lungs/069.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Мелкопузырчатые влажные хрипы", "Sounds/Lungs/070.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Нормальное бронхиальное дыхание", "Sounds/Lungs/071.mp3");
            // 072 is also the file that Сценарий1 repeats for all of its lungs entries.
            AddSoundsSet(AuscultationType.Lungs, "Нормальное везикулярное дыхание", "Sounds/Lungs/072.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Ослабленный дыхательный шум", "Sounds/Lungs/073.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Патологическое бронхиальное дыхание", "Sounds/Lungs/074.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Прерывистое дыхание", "Sounds/Lungs/075.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Свистящие хрипы", "Sounds/Lungs/076.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Среднепузырчатые влажные хрипы", "Sounds/Lungs/077.mp3");
            // Last of the fifteen Lungs sets, one for each of the fifteen Lungs pathologies.
            AddSoundsSet(AuscultationType.Lungs, "Шум трения плевры", "Sounds/Lungs/078.mp3");

            // Twenty-one paths, the same count as all the dots created above: the five Норма heart
            // entries, then 072 sixteen times, as many as the Lungs dots.
            AddSoundsSet(AuscultationType.Scenario, "Сценарий1",
                new string[]
                {
                    "Sounds/Heart/Norm/060.mp3",
                    "Sounds/Heart/Norm/061.mp3",
                    "Sounds/Heart/Norm/062.mp3",
                    "Sounds/Heart/Norm/063.mp3",
                    "Sounds/Heart/Norm/063.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3",
                    "Sounds/Lungs/072.mp3"
                });

            // Same 21-entry layout as Сценарий1 with an unchanged heart part, but the sixteen
            // lungs entries use 068, the file given to Грубые дыхательные шумы.
            AddSoundsSet(AuscultationType.Scenario, "Сценарий2",
                new string[]
                {
                    "Sounds/Heart/Norm/060.mp3",
                    "Sounds/Heart/Norm/061.mp3",
                    "Sounds/Heart/Norm/062.mp3",
                    "Sounds/Heart/Norm/063.mp3",
                    "Sounds/Heart/Norm/063.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3",
                    "Sounds/Lungs/068.mp3"
                });
        }
    }
}
