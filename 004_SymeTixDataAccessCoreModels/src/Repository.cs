/*
 * Repository reads and writes groups, students, tests and trainings through an IDataContext, and
 * also serves an in-memory list of simulation scenarios. Each write method passes an entity to the
 * context's Create or Delete and then calls Commit, so each change is saved on its own. Removals
 * find their row with First and throw when nothing matches. Methods that load one student or
 * training by Id use FirstOrDefault and pull related collections in with Include. Scenarios are
 * not stored: UpdateScenarios rebuilds the list from a set of flags and the GetScenario methods
 * search it, so UpdateScenarios must run before any of those lookups.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using SymeTix.Common.Enums;
using SymeTix.DataAccessCore.Models.Control;
using SymeTix.DataAccessCore.Models.Sessions;
using SymeTix.DataAccessCore.Models.Student;
using SymeTix.DataAccessCore.Models.Training;
using TrainingModel = SymeTix.DataAccessCore.Models.Training.Training;
using StudentModel = SymeTix.DataAccessCore.Models.Student.Student;

namespace SymeTix.DataAccessCore.Models
{
    public class Repository : IRepository
    {
        private int scenarioCount;
        /// <summary>
        /// Stays null until UpdateScenarios builds it, and the four scenario getters read its
        /// Count, so they need UpdateScenarios called first.
        /// </summary>
        private List<Scenario> listOfScenarios;
        /// <summary>
        /// One context serves every query and write, and each mutating method ends with Commit on
        /// it.
        /// </summary>
        private IDataContext dataContext;

        public Repository(IDataContext dataContext)
        {
            this.dataContext = dataContext;
            scenarioCount = 9;
        }

        /// <summary>
        /// Returns every Group row as a new list, without Including their Students.
        /// </summary>
        public List<Group> GetAllListOfGroups()
        {
            var groups = dataContext.Query<Group>().ToList();
            return dataContext.Query<Group>().ToList();
        }

        /// <summary>
        /// Matches on the student's GroupName string, not on the Group navigation, so a student
        /// whose GroupName equals groupName is returned even when Group is null. Exams, Group and
        /// Tests are Included so callers can read them after the query.
        /// </summary>
        public ICollection<StudentModel> GetStudentsByGroupName(string groupName)
        {
            return dataContext.Query<StudentModel>().Include(_ => _.Exams).Include(_ => _.Group).Include(_ => _.Tests)
                .Where(g => g.GroupName == groupName).ToList();
        }

        /// <summary>
        /// A group with the same name makes this return false and write nothing; otherwise the
        /// group is added and committed and true is returned. Two calls with the same name give
        /// true, then false.
        /// </summary>
        public bool CreateGroup(string groupName)
        {
            if (dataContext.Query<Group>().Any(_ => _.Name.Equals(groupName)))
            {
                return false;
            }

            dataContext.Create(new Group {Name = groupName});
            dataContext.Commit();
            return true;
        }

        /// <summary>
        /// Student names are unique across all groups, so a second call with an existing name
        /// returns false even when it names a different group.
        /// </summary>
        public bool CreateStudent(string studentName, string groupName)
        {
            if (dataContext.Query<StudentModel>().Any(_ => _.Name.Equals(studentName)))
            {
                return false;
            }

            // The student is linked to the group of that name, if there is one, and keeps its name.
            dataContext.Create(new StudentModel {Name = studentName, GroupName = groupName,
                Group = dataContext.Query<Group>().FirstOrDefault(_ => _.Name == groupName)});
            dataContext.Commit();
            return true;
        }

        /// <summary>
        /// Adds the training exactly as passed and commits it, with no duplicate check, unlike
        /// groups and students.
        /// </summary>
        public void CreateTraining(TrainingModel training)
        {
            dataContext.Create(training);
            dataContext.Commit();
        }

        /// <summary>
        /// Deletes the first group with that name. First throws InvalidOperationException when none
        /// exists, so the name must be present.
        /// </summary>
        public void RemoveGroup(string groupName)
        {
            dataContext.Delete(dataContext.Query<Group>().First(s => s.Name == groupName));
            dataContext.Commit();
        }

        /// <summary>
        /// Uses the same First rule, so an unknown studentId throws before anything is deleted or
        /// committed.
        /// </summary>
        public void RemoveStudent(int studentId)
        {
            dataContext.Delete(dataContext.Query<StudentModel>().First(s => s.Id == studentId));
            dataContext.Commit();
        }

        /// <summary>
        /// Adds the test with no duplicate check and commits at once.
        /// </summary>
        public void SaveTest(Test test)
        {
            dataContext.Create(test);
            dataContext.Commit();
        }

        /// <summary>
        /// Only test.Id is used: the row is looked up again, and the entity loaded from the context
        /// is deleted rather than the argument. The call throws if no test has that Id.
        /// </summary>
        public void RemoveTest(Test test)
        {
            dataContext.Delete(dataContext.Query<Test>().First(s => s.Id == test.Id));
            dataContext.Commit();
        }

        /// <summary>
        /// Loads the student by Id with Tests included and returns them as a list. The student must
        /// exist, because FirstOrDefault yields null otherwise and reading stud.Tests would then
        /// fail.
        /// </summary>
        public List<Test> GetAllTestsByStudent(StudentModel student)
        {
            var stud = dataContext.Query<StudentModel>().Include(_ => _.Tests).Include(_ => _.Exams).Include(_ => _.Group).FirstOrDefault(_ => _.Id == student.Id);
            return stud.Tests.ToList();
        }

        /// <summary>
        /// ThenInclude loads Exams together with their Acts, so each returned training carries its
        /// operations. The filter on trainingType runs in memory over the loaded Exams. For
        /// example, a student with three exams, one of them of the requested type, gets a
        /// one-element list.
        /// </summary>
        public List<TrainingModel> GetAllTrainingsByTypeAndStudent(StudentModel student, ETrainingType trainingType)
        {
            var stud = dataContext.Query<StudentModel>().Include(_ => _.Tests).Include(_ => _.Group).Include(_ => _.Exams)
                .ThenInclude(_ => _.Acts).FirstOrDefault(_ => _.Id == student.Id);
            return stud.Exams.Where(b => b.TrainingType == trainingType).ToList();
        }

        /// <summary>
        /// Follows the same Id-based re-query and First rule as RemoveTest.
        /// </summary>
        public void RemoveTraining(TrainingModel training)
        {
            dataContext.Delete(dataContext.Query<TrainingModel>().First(s => s.Id == training.Id));
            dataContext.Commit();
        }

        /// <summary>
        /// Loads the training by Id with its Acts and returns them, so the training must exist for
        /// the same reason as in GetAllTestsByStudent.
        /// </summary>
        public List<Operation> GetOperationByExam(TrainingModel training)
        {
            var exam = dataContext.Query<TrainingModel>().Include(_ => _.Acts).FirstOrDefault(_ => _.Id == training.Id);
            return exam.Acts.ToList();
        }

        /// <summary>
        /// Returns the live list, not a copy. The null branch is reached only for an empty list,
        /// and UpdateScenarios never leaves one, since scenarios 1 and 5 are always added.
        /// </summary>
        public List<Scenario> GetListOfScenarios() {
            if (listOfScenarios.Count != 0)
            {
                return listOfScenarios;
            }
            return null;
        }

        /// <summary>
        /// Find returns the first match in insertion order. Scenarios 1 and 2 share a name, as do 3
        /// and 4. With both flags on, a lookup gives Id 1 or Id 3. With
        /// hasVentilationFreeReanimation off but the exam flag on, the shared name gives Id 4.
        /// </summary>
        public Scenario GetScenarioByName(string name) {
            if (listOfScenarios.Count != 0)
            {
                return listOfScenarios.Find(s => s.Name == name);
            }

            return null;
        }

        /// <summary>
        /// Each scenario has a fixed Id from 1 to 9, so an Id whose flag was off at the last
        /// UpdateScenarios yields null.
        /// </summary>
        public Scenario GetScenarioById(int id) {
            if (listOfScenarios.Count != 0) {
                return listOfScenarios.Find(s => s.Id == id);
            }

            return null;
        }

        /// <summary>
        /// Every scenario here has a distinct mode, so there is at most one match, and a mode whose
        /// scenario was not built yields null.
        /// </summary>
        public Scenario GetScenarioByMode(EScenarioMode mode) {
            if (listOfScenarios.Count != 0) {
                return listOfScenarios.Find(s => s.ScenarioMode == mode);
            }

            return null;
        }

        /// <summary>
        /// Stores count and rebuilds the whole scenario list from the flags, dropping the previous
        /// list. With all flags false the list holds only Ids 1 and 5.
        /// </summary>
        public void UpdateScenarios(
            int count,
            bool hasClnicalExam,
            bool hasComa,
            bool hasArterialBlood,
            bool hasBrokenLeg,
            bool hasClinicalDeathWithArterialBlood,
            bool hasVentilationFreeReanimation,
            bool hasVentilationFreeReanimationExam)
        {
            scenarioCount = count;
            CreateListOfScenarios(
                hasClnicalExam,
                hasComa,
                hasArterialBlood,
                hasBrokenLeg,
                hasClinicalDeathWithArterialBlood,
                hasVentilationFreeReanimation,
                hasVentilationFreeReanimationExam);
        }

        private void CreateListOfScenarios(
            bool hasClnicalExam,
            bool hasComa,
            bool hasArterialBlood,
            bool hasBrokenLeg,
            bool hasClinicalDeathWithArterialBlood,
            bool hasVentilationFreeReanimation,
            bool hasVentilationFreeReanimationExam) {
            // A new list replaces the old one, so a list already handed out by GetListOfScenarios
            // keeps its old contents.
            listOfScenarios = new List<Scenario>();
            // Id 1 is the Test form with 30 compressions, IvlCount 2, 120 seconds and 7 cycles.
            // Every Indicators array in this method has eight entries.
            listOfScenarios.Add(new Scenario {
                Id = 1,
                Name = "Клиническая смерть. Метод 30:2",
                ScenarioMode = EScenarioMode.ClinicalReanimation,
                Type = ScenarioType.Test,
                CompressionsCount = 30,
                IvlCount = 2,
                TimeInSeconds = 120,
                Cycles = 7,
                Indicators = new[] {
                    ModelState.NormalState, ModelState.NormalState, ModelState.NormalState, ModelState.NormalState,
                    ModelState.EyeConstrictedState, ModelState.InactiveState, ModelState.InactiveState,
                    ModelState.NormalState
                }
            });
            // The Exam variant keeps Id 1's counts and time but has 16 cycles and InactiveState as
            // its last indicator instead of NormalState.
            if (hasClnicalExam) {
                listOfScenarios.Add(new Scenario {
                    Id = 2,
                    Name = "Клиническая смерть. Метод 30:2",
                    ScenarioMode = EScenarioMode.ClinicalReanimationExam,
                    CompressionsCount = 30,
                    IvlCount = 2,
                    Type = ScenarioType.Exam,
                    TimeInSeconds = 120,
                    Cycles = 16,
                    Indicators = new[] {
                        ModelState.NormalState, ModelState.NormalState, ModelState.NormalState,
                        ModelState.NormalState,
                        ModelState.EyeConstrictedState, ModelState.InactiveState, ModelState.InactiveState,
                        ModelState.InactiveState
                    }
                });
            }

            // Ids 3 and 4 use compressions only, with IvlCount 0 and Cycles 0: the Test asks for
            // 150 in 90 seconds and the Exam for 300 in 180.
            if (hasVentilationFreeReanimation) {
                listOfScenarios.Add(new Scenario {
                    Id = 3,
                    Name = "Безвентиляционная реанимация",
                    ScenarioMode = EScenarioMode.VentilationFree,
                    CompressionsCount = 150,
                    IvlCount = 0,
                    Type = ScenarioType.Test,
                    TimeInSeconds = 90,
                    Cycles = 0,
                    Indicators = new[] {
                        ModelState.InactiveState, ModelState.NormalState, ModelState.InactiveState,
                        ModelState.NormalState, ModelState.EyeConstrictedState, ModelState.InactiveState,
                        ModelState.InactiveState, ModelState.InactiveState
                    }
                });
            }
            if (hasVentilationFreeReanimationExam)
            {
                listOfScenarios.Add(new Scenario
                {
                    Id = 4,
                    Name = "Безвентиляционная реанимация",
                    ScenarioMode = EScenarioMode.VentilationFreeExam,
                    CompressionsCount = 300,
                    IvlCount = 0,
                    Type = ScenarioType.Exam,
                    TimeInSeconds = 180,
                    Cycles = 0,
                    Indicators = new[] {
                        ModelState.InactiveState, ModelState.NormalState, ModelState.InactiveState,
                        ModelState.NormalState, ModelState.EyeConstrictedState, ModelState.InactiveState,
                        ModelState.InactiveState, ModelState.InactiveState
                    }
                });
            }

            // Id 5 has no compressions or IvlCount, runs 3 cycles in 30 seconds, and is always
            // added.
            listOfScenarios.Add(new Scenario {
                Id = 5,
                Name = "Прекардиальный удар",
                ScenarioMode = EScenarioMode.Precardial,
                CompressionsCount = 0,
                IvlCount = 0,
                Type = ScenarioType.Test,
                TimeInSeconds = 30,
                Cycles = 3,
                Indicators = new[] {
                    ModelState.InactiveState, ModelState.NormalState, ModelState.InactiveState,
                    ModelState.NormalState, ModelState.EyeConstrictedState, ModelState.InactiveState,
                    ModelState.InactiveState, ModelState.NormalState
                }
            });

            // Ids 6, 7 and 8 set no Cycles, so it keeps the Scenario default. Their times are 120,
            // 600 and 120 seconds.
            if (hasComa) {
                listOfScenarios.Add(new Scenario {
                    Id = 6,
                    Name = "Бессознательное состояние",
                    ScenarioMode = EScenarioMode.Coma,
                    CompressionsCount = 0,
                    IvlCount = 0,
                    Type = ScenarioType.Test,
                    TimeInSeconds = 120,
                    Indicators = new[] {
                        ModelState.InactiveState, ModelState.NormalState, ModelState.NormalState, ModelState.NormalState,
                        ModelState.EyeWideState, ModelState.InactiveState, ModelState.InactiveState,
                        ModelState.NormalState
                    }
                });
            }

            if (hasBrokenLeg) {
                listOfScenarios.Add(new Scenario {
                    Id = 7,
                    Name = "Закрытый перелом костей голени",
                    ScenarioMode = EScenarioMode.BrokenLeg,
                    CompressionsCount = 0,
                    IvlCount = 0,
                    Type = ScenarioType.Test,
                    TimeInSeconds = 600,
                    Indicators = new[] {
                        ModelState.InactiveState, ModelState.InactiveState, ModelState.InactiveState,
                        ModelState.InactiveState,
                        ModelState.EyeWideState, ModelState.InactiveState, ModelState.NormalState,
                        ModelState.InactiveState
                    }
                });
            }

            if (hasArterialBlood) {
                listOfScenarios.Add(new Scenario {
                    Id = 8,
                    Name = "Кровотечение из бедренной артерии",
                    ScenarioMode = EScenarioMode.ArterialBlood,
                    CompressionsCount = 0,
                    IvlCount = 0,
                    Type = ScenarioType.Test,
                    TimeInSeconds = 120,
                    Indicators = new[] {
                        ModelState.InactiveState, ModelState.InactiveState, ModelState.InactiveState,
                        ModelState.InactiveState,
                        ModelState.EyeWideState, ModelState.BadPerformedState, ModelState.InactiveState,
                        ModelState.InactiveState
                    }
                });
            }

            // Id 9 reuses the 30 and 2 counts with 8 cycles. Unlike Id 1, its sixth indicator is
            // BadPerformedState, as in Id 8.
            if (hasClinicalDeathWithArterialBlood) {
                listOfScenarios.Add(new Scenario {
                    Id = 9,
                    Name = "Клиническая смерть и ранение бедренной артерии",
                    ScenarioMode = EScenarioMode.ClinicalWithArterialBlood,
                    CompressionsCount = 30,
                    IvlCount = 2,
                    Type = ScenarioType.Test,
                    TimeInSeconds = 120,
                    Cycles = 8,
                    Indicators = new[] {
                        ModelState.NormalState, ModelState.NormalState, ModelState.NormalState, ModelState.NormalState,
                        ModelState.EyeConstrictedState, ModelState.BadPerformedState,
                        ModelState.InactiveState, ModelState.InactiveState
                    }
                });
            }

            dataContext.Commit();
        }
    }

    /// <summary>
    /// Test holds one quiz result for a student: when it was taken, the question count, and the
    /// wrong and true answer counts. SaveTest adds it, RemoveTest deletes it by Id, and
    /// GetAllTestsByStudent reaches it through Student.Tests.
    /// </summary>
    public class Test
    {
        public int Id { get; set; }

        public System.DateTime DateTime { get; set; }

        public string TestName { get; set; }

        public int QuestionCounts { get; set; }

        public int WrongAnswersCounts { get; set; }

        public int TrueAnswersCounts { get; set; }

        public StudentModel Student { get; set; }
    }
}
