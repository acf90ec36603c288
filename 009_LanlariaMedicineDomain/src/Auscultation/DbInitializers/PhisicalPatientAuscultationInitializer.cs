/*
 * Seeds the auscultation reference data through the command bus: listening points ("dots") for
 * each body area, named pathologies, and for each pathology a set of sound file paths. The
 * constructor first asks the query bus whether the default data is already loaded. Only when it is
 * not does it run the seeding and dot-configuration steps. Two update steps run on every
 * construction. Init sends one CreateDotCommand with 28 dots and one CreatePathologyCommand with
 * 54 pathologies. It then makes exactly one AddSoundsSet call per pathology, linking each to its
 * pathology by area and by an exact name string.
 */
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Domain.Auscultation.Commands;
using Lanlaria.Medicine.Domain.Auscultation.Queries;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.DbInitializers
{
    /// <summary>
    /// Does all its work in the constructor, so building an instance writes to the data store
    /// through the buses. Beyond the constructor it adds only Init. CreateDotsConfiguration,
    /// UpdateDotsIdFromConfig, UpdateLightDotsOnConfig, AddSoundsSet and the commandBus used in
    /// Init are inherited from InitializerBase.
    /// </summary>
    public class PhisicalPatientAuscultationInitializer : InitializerBase
    {
        /// <summary>
        /// Both buses go to the base before the body runs. The body uses the queryBus parameter
        /// directly for the load check, while Init uses the inherited commandBus.
        /// </summary>
        public PhisicalPatientAuscultationInitializer(ICommandBus commandBus, 
            IQueryBus queryBus)
            : base(commandBus, queryBus)
        {
            // This check is the only guard against seeding twice. If IsLoaded is true, neither
            // Init nor CreateDotsConfiguration runs, so existing dots, pathologies and sound sets
            // are not created again. The two update calls below still run either way.
            if (!queryBus.Query<CheckDefaultAuscultationData>().IsLoaded)
            {
                // Creates dots, then pathologies, then sound sets, all in one pass. It runs only
                // on a store that reports no default data.
                Init();
                // Runs after Init, so every dot that Init created has already been sent through
                // the command bus by the time the configuration step is called.
                CreateDotsConfiguration();
            }

            // Runs unconditionally, on a freshly seeded store as well as an existing one. Whatever
            // it does is repeated at every construction of this initializer.
            UpdateDotsIdFromConfig();
            // Also runs on every construction and always comes after the dot-id update above. Keep
            // that order if either call is moved.
            UpdateLightDotsOnConfig();
        }

        /// <summary>
        /// Sends the two creation commands before any AddSoundsSet call, so each set refers to a
        /// pathology name already handled by the bus. Every Heart set passes five paths, one for
        /// each of the five Heart dots. In each set the file that differs from the normal-tones
        /// file 008 sits at the index of the matching dot. For example, "Аортальный стеноз" uses
        /// 001 at positions 2 and 5 (the aortic valve and Botkin-Erb point). Mitral stenosis uses
        /// 006 at position 1, pulmonary trunk stenosis uses 016 at positions 3 and 5, and tricuspid
        /// regurgitation uses 015 at position 4. Reordering the dots would break this alignment.
        /// </summary>
        private void Init()
        {
            #region Create Dots/Pathology/Sounds

            // The order matters for the sound sets: Heart dots come first, in the order mitral,
            // aortic, pulmonary, tricuspid, Botkin-Erb, which is the order the five-path Heart
            // sets follow. The list then holds 16 Lungs dots (four groups of four), 4 Intestines
            // dots, 2 CarotidArtery dots and 1 Armpit dot, for 28 in all.
            commandBus.Handle(new CreateDotCommand(new List<CreateDot>
            {
                new CreateDot("Митральный клапан", AuscultationType.Heart),
                new CreateDot("Аортальный клапан", AuscultationType.Heart),
                new CreateDot("Пульмональный клапан", AuscultationType.Heart),
                new CreateDot("Трикуспидальный клапан", AuscultationType.Heart),
                new CreateDot("Точка Боткина-Эрба", AuscultationType.Heart),
                new CreateDot("ПП1", AuscultationType.Lungs),
                new CreateDot("ПП2", AuscultationType.Lungs),
                new CreateDot("ПП3", AuscultationType.Lungs),
                new CreateDot("ПП4", AuscultationType.Lungs),
                new CreateDot("ПЛ1", AuscultationType.Lungs),
                new CreateDot("ПЛ2", AuscultationType.Lungs),
                new CreateDot("ПЛ3", AuscultationType.Lungs),
                new CreateDot("ПЛ4", AuscultationType.Lungs),
                new CreateDot("ЗП1", AuscultationType.Lungs),
                new CreateDot("ЗП2", AuscultationType.Lungs),
                new CreateDot("ЗП3", AuscultationType.Lungs),
                new CreateDot("ЗП4", AuscultationType.Lungs),
                new CreateDot("ЗЛ1", AuscultationType.Lungs),
                new CreateDot("ЗЛ2", AuscultationType.Lungs),
                new CreateDot("ЗЛ3", AuscultationType.Lungs),
                new CreateDot("ЗЛ4", AuscultationType.Lungs),
                new CreateDot("Точка 1", AuscultationType.Intestines),
                new CreateDot("Точка 2", AuscultationType.Intestines),
                new CreateDot("Точка 3", AuscultationType.Intestines),
                new CreateDot("Точка 4", AuscultationType.Intestines),
                new CreateDot("Точка сонной артерии 1", AuscultationType.CarotidArtery),
                new CreateDot("Точка сонной артерии 2", AuscultationType.CarotidArtery),
                new CreateDot("Точка подмышки 1", AuscultationType.Armpit)
            }));

            // Creates 30 Heart, 18 Lungs, 4 Intestines, 1 CarotidArtery and 1 Armpit pathologies.
            // Every entry passes an empty string as its second argument. The names act as keys for
            // the AddSoundsSet calls below and must match them character for character, trailing
            // spaces included. "Сухие хрипы " and "Сухие хрипы", and "Норма" and "Норма  ", are
            // therefore distinct strings.
            commandBus.Handle(new CreatePathologyCommand(new List<CreatePathology>
            {
                new CreatePathology("Аортальный стеноз", "", AuscultationType.Heart),
                new CreatePathology("Второй сердечный тон расщепленный", "", AuscultationType.Heart),
                new CreatePathology("Без расщепления S2", "", AuscultationType.Heart),
                new CreatePathology("Дефект межжелудочковой перегородки", "", AuscultationType.Heart),
                new CreatePathology("Синусовая тахикардия", "", AuscultationType.Heart),
                new CreatePathology("Митральный стеноз", "", AuscultationType.Heart),
                new CreatePathology("Митральная регургитация", "", AuscultationType.Heart),
                new CreatePathology("Нормальные сердечные тоны", "", AuscultationType.Heart),
                new CreatePathology("Открытый артериальный проток", "", AuscultationType.Heart),
                new CreatePathology("Трепетание предсердий", "", AuscultationType.Heart),
                new CreatePathology("Первый сердечный тон ослабленный", "", AuscultationType.Heart),
                new CreatePathology("Первый сердечный тон расщепленный", "", AuscultationType.Heart),
                new CreatePathology("Первый сердечный тон усиленный", "", AuscultationType.Heart),
                new CreatePathology("Пресистолический ритм галопа", "", AuscultationType.Heart),
                new CreatePathology("Аортальная регургитация", "", AuscultationType.Heart),
                new CreatePathology("Регургитация крови при недостаточности трикуспидального клапана", "", AuscultationType.Heart),
                new CreatePathology("Стеноз легочного ствола", "", AuscultationType.Heart),
                new CreatePathology("Физиологический третий сердечный тон", "", AuscultationType.Heart),
                new CreatePathology("Фибрилляция желудочков", "", AuscultationType.Heart),
                new CreatePathology("Четырехчленный ритм", "", AuscultationType.Heart),
                new CreatePathology("Шум трения перикарда", "", AuscultationType.Heart),
                new CreatePathology("Одиночная желудочковая экстрасистола", "", AuscultationType.Heart),
                new CreatePathology("Изолированный стеноз клапана легочной артерии", "", AuscultationType.Heart),
                new CreatePathology("Экстрасистолия", "", AuscultationType.Heart),
                new CreatePathology("Мерцательная аритмия", "", AuscultationType.Heart),
                new CreatePathology("Синусовая брадикардия", "", AuscultationType.Heart),
                new CreatePathology("Бигеминия", "", AuscultationType.Heart),
                new CreatePathology("Второй сердечный тон усиленный", "", AuscultationType.Heart),
                new CreatePathology("Маятникообразый ритм", "", AuscultationType.Heart),
                new CreatePathology("Регургитация крови при недостаточности аортального клапана", "", AuscultationType.Heart),

                new CreatePathology("Бронхофония ", "", AuscultationType.Lungs),
                new CreatePathology("Влажные хрипы", "", AuscultationType.Lungs),
                new CreatePathology("Сухие хрипы ", "", AuscultationType.Lungs),
                new CreatePathology("Крупнопузырчатые хрипы", "", AuscultationType.Lungs),
                new CreatePathology("Грубые влажные хрипы", "", AuscultationType.Lungs),
                new CreatePathology("Крепитация", "", AuscultationType.Lungs),
                new CreatePathology("Мелкопузырчатые влажные хрипы", "", AuscultationType.Lungs),
                new CreatePathology("Нормальное бронхиальное дыхание", "", AuscultationType.Lungs),
                new CreatePathology("Норма", "", AuscultationType.Lungs),
                new CreatePathology("Ослабленный дыхательный шум", "", AuscultationType.Lungs),
                new CreatePathology("Патологическое бронхиальное дыхание", "", AuscultationType.Lungs),
                new CreatePathology("Прерывистое дыхание", "", AuscultationType.Lungs),
                new CreatePathology("Свистящие хрипы", "", AuscultationType.Lungs),
                new CreatePathology("Среднепузырчатые влажные хрипы", "", AuscultationType.Lungs),
                new CreatePathology("Шум трения плевры", "", AuscultationType.Lungs),
                new CreatePathology("Нормальное везикулярное дыхание", "", AuscultationType.Lungs),
                new CreatePathology("Пуэрильное дыхание", "", AuscultationType.Lungs),
                new CreatePathology("Сухие хрипы", "", AuscultationType.Lungs),

                new CreatePathology("Норма  ", "", AuscultationType.Intestines),
                new CreatePathology("Усиленная перистальтика", "", AuscultationType.Intestines),
                new CreatePathology("Отсутствие перистальтики", "", AuscultationType.Intestines),
                new CreatePathology("Частичная кишечная непроходимость", "", AuscultationType.Intestines),

                new CreatePathology("Коарктация аорты", "", AuscultationType.CarotidArtery),
                new CreatePathology("Норма подмышки", "", AuscultationType.Armpit),
            }));

            #endregion

            #region Create Sounds

            #region AuscultationType.Heart

            // Аортальный стеноз
            AddSoundsSet(AuscultationType.Heart, "Аортальный стеноз", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/001.mp3", "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/001.mp3");

            // Второй сердечный тон расщепленный
            AddSoundsSet(AuscultationType.Heart, "Второй сердечный тон расщепленный", "Sounds/HeartNew/002.mp3",
                "Sounds/HeartNew/002.mp3", "Sounds/HeartNew/002.mp3", "Sounds/HeartNew/002.mp3",
                "Sounds/HeartNew/002.mp3");

            // Без расщепления S2
            AddSoundsSet(AuscultationType.Heart, "Без расщепления S2", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/003.mp3", "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/008.mp3");
            
            // Трепетание предсердий
            AddSoundsSet(AuscultationType.Heart, "Трепетание предсердий", "Sounds/HeartNew/043.mp3",
                "Sounds/HeartNew/043.mp3", "Sounds/HeartNew/043.mp3", "Sounds/HeartNew/043.mp3",
                "Sounds/HeartNew/043.mp3");
            
            // Дефект межжелудочковой перегородки
            AddSoundsSet(AuscultationType.Heart, "Дефект межжелудочковой перегородки", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/004.mp3", "Sounds/HeartNew/004.mp3", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/004.mp3");

            // Синусовая тахикардия
            AddSoundsSet(AuscultationType.Heart, "Синусовая тахикардия", "Sounds/HeartNew/005.mp3",
                "Sounds/HeartNew/005.mp3", "Sounds/HeartNew/005.mp3", "Sounds/HeartNew/005.mp3",
                "Sounds/HeartNew/005.mp3");

            // Митральный стеноз
            AddSoundsSet(AuscultationType.Heart, "Митральный стеноз", "Sounds/HeartNew/006.mp3",
                "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/008.mp3");

            // Митральная регургитация
            AddSoundsSet(AuscultationType.Heart, "Митральная регургитация", "Sounds/HeartNew/007.mp3",
                "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/008.mp3");

            // Нормальные сердечные тоны
            AddSoundsSet(AuscultationType.Heart, "Нормальные сердечные тоны", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/008.mp3");

            // Открытый артериальный проток
            AddSoundsSet(AuscultationType.Heart, "Открытый артериальный проток", "Sounds/HeartNew/009.mp3",
                "Sounds/HeartNew/009.mp3", "Sounds/HeartNew/009.mp3", "Sounds/HeartNew/009.mp3",
                "Sounds/HeartNew/009.mp3");
            
            // Первый сердечный тон ослабленный
            AddSoundsSet(AuscultationType.Heart, "Первый сердечный тон ослабленный", "Sounds/HeartNew/010.mp3",
                "Sounds/HeartNew/010.mp3", "Sounds/HeartNew/010.mp3", "Sounds/HeartNew/010.mp3",
                "Sounds/HeartNew/010.mp3");

            // Первый сердечный тон расщепленный
            AddSoundsSet(AuscultationType.Heart, "Первый сердечный тон расщепленный", "Sounds/HeartNew/011.mp3",
                "Sounds/HeartNew/011.mp3", "Sounds/HeartNew/011.mp3", "Sounds/HeartNew/011.mp3",
                "Sounds/HeartNew/011.mp3");

            // Первый сердечный тон усиленный
            AddSoundsSet(AuscultationType.Heart, "Первый сердечный тон усиленный", "Sounds/HeartNew/012.mp3",
                "Sounds/HeartNew/012.mp3", "Sounds/HeartNew/012.mp3", "Sounds/HeartNew/012.mp3",
                "Sounds/HeartNew/012.mp3");

            // Пресистолический ритм галопа
            AddSoundsSet(AuscultationType.Heart, "Пресистолический ритм галопа", "Sounds/HeartNew/013.mp3",
                "Sounds/HeartNew/013.mp3", "Sounds/HeartNew/013.mp3", "Sounds/HeartNew/013.mp3",
                "Sounds/HeartNew/013.mp3");

            // Фибрилляция желудочков
            AddSoundsSet(AuscultationType.Heart, "Фибрилляция желудочков", "Sounds/HeartNew/044.mp3",
                "Sounds/HeartNew/044.mp3", "Sounds/HeartNew/044.mp3", "Sounds/HeartNew/044.mp3",
                "Sounds/HeartNew/044.mp3");

            // Аортальная регургитация
            AddSoundsSet(AuscultationType.Heart, "Аортальная регургитация", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/014.mp3", "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/014.mp3");

            // Регургитация крови при недостаточности трикуспидального клапана
            AddSoundsSet(AuscultationType.Heart, 
                "Регургитация крови при недостаточности трикуспидального клапана",
                "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/015.mp3", "Sounds/HeartNew/008.mp3");

            // Стеноз легочного ствола
            AddSoundsSet(AuscultationType.Heart, "Стеноз легочного ствола", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/016.mp3", "Sounds/HeartNew/008.mp3",
                "Sounds/HeartNew/016.mp3");

            // Физиологический третий сердечный тон
            AddSoundsSet(AuscultationType.Heart, "Физиологический третий сердечный тон", "Sounds/HeartNew/017.mp3",
                "Sounds/HeartNew/017.mp3", "Sounds/HeartNew/017.mp3", "Sounds/HeartNew/017.mp3",
                "Sounds/HeartNew/017.mp3");

            // Четырехчленный ритм
            AddSoundsSet(AuscultationType.Heart, "Четырехчленный ритм", "Sounds/HeartNew/018.mp3",
                "Sounds/HeartNew/018.mp3", "Sounds/HeartNew/018.mp3", "Sounds/HeartNew/018.mp3",
                "Sounds/HeartNew/018.mp3");

            // Шум трения перикарда
            AddSoundsSet(AuscultationType.Heart, "Шум трения перикарда", "Sounds/HeartNew/019.mp3",
                "Sounds/HeartNew/019.mp3", "Sounds/HeartNew/019.mp3", "Sounds/HeartNew/019.mp3",
                "Sounds/HeartNew/019.mp3");

            // Одиночная желудочковая экстрасистола
            AddSoundsSet(AuscultationType.Heart, "Одиночная желудочковая экстрасистола", "Sounds/HeartNew/020.mp3",
                "Sounds/HeartNew/020.mp3", "Sounds/HeartNew/020.mp3", "Sounds/HeartNew/020.mp3",
                "Sounds/HeartNew/020.mp3");

            // Изолированный стеноз клапана легочной артерии
            AddSoundsSet(AuscultationType.Heart, "Изолированный стеноз клапана легочной артерии",
                "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/021.mp3",
                "Sounds/HeartNew/008.mp3", "Sounds/HeartNew/008.mp3");

            // Экстрасистолия
            AddSoundsSet(AuscultationType.Heart, "Экстрасистолия", "Sounds/HeartNew/022.mp3",
                "Sounds/HeartNew/022.mp3", "Sounds/HeartNew/022.mp3", "Sounds/HeartNew/022.mp3",
                "Sounds/HeartNew/022.mp3");

            // Мерцательная аритмия
            AddSoundsSet(AuscultationType.Heart, "Мерцательная аритмия", "Sounds/HeartNew/023.mp3",
                "Sounds/HeartNew/023.mp3", "Sounds/HeartNew/023.mp3", "Sounds/HeartNew/023.mp3",
                "Sounds/HeartNew/023.mp3");

            // Синусовая брадикардия
            AddSoundsSet(AuscultationType.Heart, "Синусовая брадикардия", "Sounds/HeartNew/042.mp3",
                "Sounds/HeartNew/042.mp3", "Sounds/HeartNew/042.mp3", "Sounds/HeartNew/042.mp3",
                "Sounds/HeartNew/042.mp3");
            
            // Бигеминия
            AddSoundsSet(AuscultationType.Heart, "Бигеминия", "Sounds/HeartNew/075.mp3",
                "Sounds/HeartNew/076.mp3", "Sounds/HeartNew/077.mp3", "Sounds/HeartNew/078.mp3",
                "Sounds/HeartNew/078.mp3");

            // Второй сердечный тон усиленный
            AddSoundsSet(AuscultationType.Heart, "Второй сердечный тон усиленный", "Sounds/HeartNew/079.mp3",
                "Sounds/HeartNew/080.mp3", "Sounds/HeartNew/081.mp3", "Sounds/HeartNew/082.mp3",
                "Sounds/HeartNew/082.mp3");

            // Маятникообразый ритм
            AddSoundsSet(AuscultationType.Heart, "Маятникообразый ритм", "Sounds/HeartNew/083.mp3",
                "Sounds/HeartNew/084.mp3", "Sounds/HeartNew/085.mp3", "Sounds/HeartNew/086.mp3",
                "Sounds/HeartNew/086.mp3");

            // Регургитация крови при недостаточности аортального клапана
            AddSoundsSet(AuscultationType.Heart, "Регургитация крови при недостаточности аортального клапана",
                "Sounds/HeartNew/087.mp3", "Sounds/HeartNew/088.mp3", "Sounds/HeartNew/089.mp3",
                "Sounds/HeartNew/090.mp3", "Sounds/HeartNew/090.mp3");
            #endregion

            #region AuscultationType.Lungs

            // The name keeps its trailing space so that it matches the "Бронхофония " entry in the
            // pathology list exactly. Each Lungs set passes a single path, even though the Lungs
            // area has 16 dots.
            AddSoundsSet(AuscultationType.Lungs, "Бронхофония ", "Sounds/LungsNew/024.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Влажные хрипы", "Sounds/LungsNew/025.mp3");
            // This is the trailing-space variant, which gets file 026. The name without the space
            // is a separate pathology, seeded at the end of this region with file 074. Editing the
            // spacing of either would make them collide or lose their match.
            AddSoundsSet(AuscultationType.Lungs, "Сухие хрипы ", "Sounds/LungsNew/026.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Крупнопузырчатые хрипы", "Sounds/LungsNew/027.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Грубые влажные хрипы", "Sounds/LungsNew/028.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Крепитация", "Sounds/LungsNew/029.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Мелкопузырчатые влажные хрипы", "Sounds/LungsNew/030.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Нормальное бронхиальное дыхание", "Sounds/LungsNew/031.mp3");
            // Plain "Норма" belongs to Lungs. The Intestines normal entry is a different string
            // with two trailing spaces, so the two sets do not share a key.
            AddSoundsSet(AuscultationType.Lungs, "Норма", "Sounds/LungsNew/032.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Ослабленный дыхательный шум", "Sounds/LungsNew/033.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Патологическое бронхиальное дыхание", "Sounds/LungsNew/034.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Прерывистое дыхание", "Sounds/LungsNew/035.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Свистящие хрипы", "Sounds/LungsNew/036.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Среднепузырчатые влажные хрипы", "Sounds/LungsNew/037.mp3");
            // This closes the run of Lungs files 024 through 038. The three sets that follow use
            // the separate range 072 to 074.
            AddSoundsSet(AuscultationType.Lungs, "Шум трения плевры", "Sounds/LungsNew/038.mp3");

            // This group adds three more Lungs pathologies with files from a later range. It
            // includes the space-free "Сухие хрипы", which is distinct from the trailing-space
            // entry above.
            AddSoundsSet(AuscultationType.Lungs, "Нормальное везикулярное дыхание", "Sounds/LungsNew/072.mp3");
            AddSoundsSet(AuscultationType.Lungs, "Пуэрильное дыхание", "Sounds/LungsNew/073.mp3");
            // Its file 074 differs from the 026 used for "Сухие хрипы ", so the two similarly
            // named pathologies play different recordings.
            AddSoundsSet(AuscultationType.Lungs, "Сухие хрипы", "Sounds/LungsNew/074.mp3");
            

            #endregion

            #region AuscultationType.Intestines

            // The two trailing spaces are part of the key and must match the Intestines entry in
            // the pathology list. File 039 is the one reused as the normal sound in the four-path
            // set below.
            AddSoundsSet(AuscultationType.Intestines, "Норма  ", "Sounds/Intestines/039.mp3");
            AddSoundsSet(AuscultationType.Intestines, "Усиленная перистальтика", "Sounds/Intestines/040.mp3");
            AddSoundsSet(AuscultationType.Intestines, "Отсутствие перистальтики", "Sounds/Intestines/041.mp3");
            // This is the only Intestines set with four paths, one for each of the four Intestines
            // dots. It alternates 045 and 039, so points 1 and 3 get 045 and points 2 and 4 get
            // the "Норма  " file 039, if paths pair with dots in creation order.
            AddSoundsSet(AuscultationType.Intestines, "Частичная кишечная непроходимость", "Sounds/Intestines/045.mp3",
                "Sounds/Intestines/039.mp3", "Sounds/Intestines/045.mp3", "Sounds/Intestines/039.mp3");
            
            #endregion

            #region AuscultationType.CarotidArtery

            // A single path for an area that has two dots. The file lives under its own
            // CarotidArtery folder, so it does not clash with HeartNew/043.mp3, which shares its
            // number.
            AddSoundsSet(AuscultationType.CarotidArtery, "Коарктация аорты", "Sounds/CarotidArtery/043.mp3");

            #endregion

            #region AuscultationType.Armpit

            // A single path for the Armpit area's single dot. Armpit/042.mp3 is a different path
            // from HeartNew/042.mp3 despite the shared number.
            AddSoundsSet(AuscultationType.Armpit, "Норма подмышки", "Sounds/Armpit/042.mp3");

            #endregion

            #endregion
        }
    }
}
