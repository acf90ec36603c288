/*
 * Prepares auscultation data for derived initializers: on construction it asks the query bus
 * whether the database context exists and sends an init command if it does not. Its helpers read
 * stored dots and dummy dots through the query bus and either push them into the shared static
 * Defalult configuration objects, or compare the configuration with the stored dummy dots and send
 * label updates. The two AddSoundsSet overloads turn fixed lists of point names and a pathology
 * name into CreateSound records. Each overload sends one CreateSoundCommand per call.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using AuscultationType = Lanlaria.Medicine.Common.Models.Auscultation.AuscultationType;
using Pathology = Lanlaria.Medicine.Common.Models.Auscultation.Pathology;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Auscultation.Commands;
using Lanlaria.Medicine.Domain.Auscultation.Queries;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Infrastructure;

namespace Lanlaria.Medicine.Domain.Auscultation.DbInitializers
{
    public abstract class InitializerBase
    {
        /// <summary>
        /// Protected so derived initializers can send their own commands; the query bus stays
        /// private and is used only by the helpers here.
        /// </summary>
        protected readonly ICommandBus commandBus;
        private readonly IQueryBus queryBus;
        /// <summary>
        /// C# runs this constructor before a derived constructor's body, so the database check and
        /// creation are done before any subclass code can call the helpers.
        /// </summary>
        public InitializerBase(ICommandBus commandBus, IQueryBus queryBus)
        {
            this.commandBus = commandBus;
            this.queryBus = queryBus;
            if (!queryBus.Query<CheckDb>().IsContextExist)
            {
                // Sent only when the CheckDb result reports no context, so constructing an
                // initializer against an existing database sends no init command.
                commandBus.Handle(new InitDatabaseCommand());
            }
        }

        /// <summary>
        /// Loads every stored dot into a list and hands it to the shared lights configuration, so
        /// that configuration reflects whatever the database holds at call time.
        /// </summary>
        protected void UpdateLightDotsOnConfig()
        {
            AuscultationLightsConfiguration.Defalult.Update(
                queryBus.Query<GetDotsQuery,IEnumerable<Dot>>(new GetDotsQuery()).ToList());
        }

        /// <summary>
        /// Both lists are read from storage and passed together, so the shared dots configuration
        /// is built from dots and their dummy dots in one call.
        /// </summary>
        protected void CreateDotsConfiguration()
        {
            var dummysDots = queryBus.Query<GetDummyDotsQuery, IEnumerable<DummyDot>>(new GetDummyDotsQuery()).ToList();
            var dots= queryBus.Query<GetDotsQuery, IEnumerable<Dot>>(new GetDotsQuery()).ToList();
            AuscultationDotsConfiguration.Defalult.Update(dummysDots,dots);
        }

        /// <summary>
        /// Compares each configured dot's dummy labels with the stored dummy dots and sends an
        /// update command for every label that differs. The database takes the configuration's
        /// label, and the stored DotId and Id stay as they are.
        /// </summary>
        protected void UpdateDotsIdFromConfig()
        {
            var dots = AuscultationDotsConfiguration.Defalult.Dots;
            var storedDots = queryBus.Query<GetDotsQuery, IEnumerable<Dot>>(new GetDotsQuery()).ToList();
            var storedDummyDots = queryBus.Query<GetDummyDotsQuery, IEnumerable<DummyDot>>(new GetDummyDotsQuery()).ToList();
            // If storage and configuration hold different numbers of dots, the method changes
            // nothing at all; for example, 20 stored dots against 21 configured ones means no
            // updates are sent.
            if (!storedDots.Count.Equals(dots.Count))
            {
                return;
            }
            foreach (ChangingDot confDot in dots)
            {
                // Stored dummy dots are grouped by the configured dot's DotId, keeping the order
                // in which the query returned them.
                var dotDummyDots = storedDummyDots.Where(i => i.DotId == confDot.DotId).ToList();
                var sameCount = confDot.DummysId.Count.Equals(dotDummyDots.Count);
                // A dot whose configured and stored dummy counts differ is skipped, while the
                // other dots are still processed.
                if (!sameCount)
                    continue;
                // Entries are paired by position, not by Id, so the result depends on the query
                // order matching the configuration order. For example, configured labels [A, B]
                // against stored [A, C] send one command that sets the second stored record's
                // label to B.
                for (int i = 0; i < confDot.DummysId.Count; i++)
                {
                    if(confDot.DummysId[i].Label != dotDummyDots[i].Label)
                        commandBus.Handle(new UpdateDummyDotCommand(confDot.DummysId[i].Label,dotDummyDots[i].DotId,dotDummyDots[i].Id));
                }
            }
        }

        /// <summary>
        /// The entries in soundsPaths map to the point names by index: the sound at index i goes to
        /// the i-th name in the list. The array length must match the number of names exactly, or a
        /// plain Exception is thrown. Lung, carotid and armpit sets are accepted here but add nothing.
        /// </summary>
        protected void AddSoundsSet(AuscultationType type, string pathologyName, params string[] soundsPaths)
        {
            // Pathologies are looked up only among those of the requested type, so a pathology
            // name from another type is not found here.
            var dots = queryBus.Query<GetDotsQuery, IEnumerable<Dot>>(new GetDotsQuery());
            var pathologys = queryBus.Query<GetPathologysByAuscultationTypeQuery, IEnumerable<Pathology>>(new GetPathologysByAuscultationTypeQuery(type));
            
            var sounds = new List<CreateSound>();
            switch (type)
            {
                case AuscultationType.Heart:
                case AuscultationType.HeartInFront:
                    {
                        // Heart and HeartInFront need exactly 5 paths, one per valve point in
                        // dotsNames. Passing 4 or 6 paths throws before any sound is built.
                        if (soundsPaths.Length == 5)
                        {
                            var dotsNames = new List<string> { "Митральный клапан", "Аортальный клапан", "Пульмональный клапан", "Трикуспидальный клапан", "Точка Боткина-Эрба" };
                            for (var index = 0; index < soundsPaths.Length; index++)
                            {
                                // First throws if no stored dot or pathology has the exact name.
                                // Because that happens inside the loop, a missing name aborts the
                                // call before the command below is sent, so no partial set is
                                // created.
                                var dotId = dots.First(v => v.Name.Equals(dotsNames[index])).Id;
                                var pathId = pathologys.First(v => v.Name.Equals(pathologyName)).Id;
                                sounds.Add(new CreateSound(soundsPaths[index], "", dotId, pathId, type));
                            }
                            // All sounds of the set go out in a single command, only after every
                            // lookup has succeeded.
                            commandBus.Handle(new CreateSoundCommand(sounds));
                            return;
                        }
                        else
                        {
                            throw new Exception("Error sounds count");
                        }
                    }
                case AuscultationType.Scenario:
                    {
                        if (soundsPaths.Length == 21)
                        {
                            // There are 21 names, which is why exactly 21 paths are required. The
                            // first five names are the same as in the heart list.
                            var dotsNames = new List<string> { "Митральный клапан", "Аортальный клапан", "Пульмональный клапан", "Трикуспидальный клапан", "Точка Боткина-Эрба", "ПП1", "ПП2", "ПП3", "ПП4", "ПЛ1", "ПЛ2", "ПЛ3", "ПЛ4", "ЗП1", "ЗП2", "ЗП3", "ЗП4", "ЗЛ1", "ЗЛ2", "ЗЛ3", "ЗЛ4" };
                            for (var index = 0; index < soundsPaths.Length; index++)
                            {
                                var dotId = dots.First(v => v.Name.Equals(dotsNames[index])).Id;
                                var pathId = pathologys.First(v => v.Name.Equals(pathologyName)).Id;
                                sounds.Add(new CreateSound(soundsPaths[index], "", dotId, pathId, type));
                            }
                            commandBus.Handle(new CreateSoundCommand(sounds));
                            return;
                        }
                        else
                        {
                            throw new Exception("Error sounds count");
                        }
                    }
                // Intestines needs exactly 4 paths, mapped in order to Точка 1 through Точка 4.
                case AuscultationType.Intestines:
               {
                    if (soundsPaths.Length == 4)
                    {
                        var dotsNames = new List<string> { "Точка 1", "Точка 2", "Точка 3", "Точка 4" };
                        for (var index = 0; index < soundsPaths.Length; index++)
                        {
                            var queriedDotId = queryBus.Query<GetDotIdByNameQuery, int>(new GetDotIdByNameQuery(dotsNames[index]));
                            var queriedPathId = queryBus.Query<GetPathologyIdByNameQuery, int>(new GetPathologyIdByNameQuery(pathologyName));
                            // The ids stored in each sound come from the dot and pathology lists
                            // loaded at the top of the method.
                            var dotId = dots.First(v => v.Name.Equals(dotsNames[index])).Id;
                            var pathId = pathologys.First(v => v.Name.Equals(pathologyName)).Id;
                            sounds.Add(new CreateSound(soundsPaths[index], "", dotId, pathId, type));
                        }
                        commandBus.Handle(new CreateSoundCommand(sounds));
                        return;
                    }
                    else
                    {
                        throw new Exception("Error sounds count");
                    }
                }
                // Any type not listed in this switch throws, whereas the three cases below are
                // accepted and end the call without sending anything.
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);

                case AuscultationType.CarotidArtery:
                    break;

                case AuscultationType.Armpit:
                    break;

                case AuscultationType.Lungs:
                    break;
            }
        }

        /// <summary>
        /// One path is reused for every point of the type. For example, Lungs creates 16 sounds
        /// with the same path, and Armpit creates 1.
        /// </summary>
        protected void AddSoundsSet(AuscultationType type, string pathologyName, string soundPath)
        {
            // As in the array overload, ids are matched by exact name against the dots and the
            // type's pathologies, and First throws on a missing name before the command is sent.
            var dots = queryBus.Query<GetDotsQuery, IEnumerable<Dot>>(new GetDotsQuery());
            var pathologys = queryBus.Query<GetPathologysByAuscultationTypeQuery, IEnumerable<Pathology>>(new GetPathologysByAuscultationTypeQuery(type));

            var sounds = new List<CreateSound>();
            switch (type)
            {
                // Lungs covers the 16 points ПП1–ПП4, ПЛ1–ПЛ4, ЗП1–ЗП4 and ЗЛ1–ЗЛ4, the same names
                // that the Scenario set lists after its five heart points.
                case AuscultationType.Lungs:
                    {
                        var dotsNames = new List<string>
                        { "ПП1", "ПП2", "ПП3", "ПП4", "ПЛ1", "ПЛ2", "ПЛ3", "ПЛ4", "ЗП1", "ЗП2", "ЗП3", "ЗП4", "ЗЛ1", "ЗЛ2", "ЗЛ3", "ЗЛ4" };
                        foreach (var name in dotsNames)
                        {
                            var dotId = dots.First(i => i.Name.Equals(name)).Id;
                            var pathId = pathologys.First(i => i.Name.Equals(pathologyName)).Id;
                            sounds.Add(new CreateSound(soundPath, "", dotId, pathId, type));
                        }
                        commandBus.Handle(new CreateSoundCommand(sounds));
                        break;
                    }
                // Intestines produces 4 sounds, one per point, all with the same path; the array
                // overload is the one to use when each point needs its own recording.
                case AuscultationType.Intestines:
                    {
                        var dotsNames = new List<string> { "Точка 1", "Точка 2", "Точка 3", "Точка 4" };
                        foreach (var name in dotsNames)
                        {
                            var dotId = dots.First(i => i.Name.Equals(name)).Id;
                            var pathId = pathologys.First(i => i.Name.Equals(pathologyName)).Id;
                            sounds.Add(new CreateSound(soundPath, "", dotId, pathId, type));
                        }
                        commandBus.Handle(new CreateSoundCommand(sounds));
                        break;
                    }
                // CarotidArtery uses the two named artery points, so one call produces 2 sounds.
                case AuscultationType.CarotidArtery:
                    {
                        var dotsNames = new List<string> { "Точка сонной артерии 1", "Точка сонной артерии 2" };
                        foreach (var name in dotsNames)
                        {
                            var dotId = dots.First(i => i.Name.Equals(name)).Id;
                            var pathId = pathologys.First(i => i.Name.Equals(pathologyName)).Id;
                            sounds.Add(new CreateSound(soundPath, "", dotId, pathId, type));
                        }
                        commandBus.Handle(new CreateSoundCommand(sounds));
                        break;
                    }
                // The single-name list still goes through the same loop and single command as the
                // other types, producing one sound.
                case AuscultationType.Armpit:
                    {
                        var dotsNames = new List<string> { "Точка подмышки 1" };
                        foreach (var name in dotsNames)
                        {
                            var dotId = dots.First(i => i.Name.Equals(name)).Id;
                            var pathId = pathologys.First(i => i.Name.Equals(pathologyName)).Id;
                            sounds.Add(new CreateSound(soundPath, "", dotId, pathId, type));
                        }
                        commandBus.Handle(new CreateSoundCommand(sounds));
                        break;
                    }
                // Heart and Scenario sets need one sound per point and are handled only by the array
                // overload, so here they add nothing.
                case AuscultationType.Heart:
                case AuscultationType.HeartInFront:
                    break;

                case AuscultationType.Scenario:
                    break;

                // Unlike Heart and Scenario, which are accepted and ignored here, any type not
                // named in this switch throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
