/*
 * Exercises the repository against the SQLite database opened by a DataContext built with
 * UseDefaultSqLiteOptions, and the start container that builds the scenarios of a configured
 * version. Each test makes several repositories through NewRepository, each over its own new
 * context. It reads back through a later one, so assertions see what reached the database rather
 * than entities the writing context still tracks. The contexts are collected so Dispose can
 * release them before the working directory is restored and deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using Microsoft.EntityFrameworkCore;
using RobotPatient.Start;
using SymeTix.Common.Enums;
using SymeTix.Core.Configuration;
using SymeTix.DataAccessCore;
using SymeTix.DataAccessCore.Extensions;
using SymeTix.DataAccessCore.Models;
using SymeTix.DataAccessCore.Models.Control;
using SymeTix.DataAccessCore.Models.Sessions;
using SymeTix.DataAccessCore.Models.Training;
using Xunit;

namespace RobotPatient.Tests
{
    /// <summary>
    /// Each test runs in its own working directory, so each has its own database file.
    /// </summary>
    public class TrainerDatabaseTests : IDisposable
    {
        /// <summary>
        /// Captured by the field initializer, which runs before the constructor changes the current
        /// directory, so Dispose can return to it.
        /// </summary>
        private readonly string previousDirectory = Directory.GetCurrentDirectory();
        /// <summary>
        /// xUnit makes a new instance for every test, so every test gets a new directory name here.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly List<DataContext> contexts = new List<DataContext>();

        public TrainerDatabaseTests()
        {
            Directory.CreateDirectory(directory);
            Directory.SetCurrentDirectory(directory);
        }

        /// <summary>
        /// Contexts are disposed before the directory holding their database is deleted. The
        /// previous directory is restored first, so the process is not standing in the directory it
        /// removes.
        /// </summary>
        public void Dispose()
        {
            contexts.ForEach(c => c.Dispose());
            Directory.SetCurrentDirectory(previousDirectory);
            Directory.Delete(directory, true);
        }

        private Repository NewRepository()
        {
            // Each call adds a context with nothing tracked yet, and Last returns the one just
            // added.
            contexts.Add(new DataContext(new DbContextOptionsBuilder<DataContext>().UseDefaultSqLiteOptions()));
            return new Repository(contexts.Last());
        }

        private SymeTix.DataAccessCore.Models.Student.Student NewStudent(Repository repository, string name = "Иванов")
        {
            // CreateGroup returns false for an existing group, as
            // GroupsHoldTheirStudentsUntilRemoved shows, so calling this helper after the group
            // exists still goes on to create the student.
            repository.CreateGroup("101");
            repository.CreateStudent(name, "101");
            return repository.GetStudentsByGroupName("101").Single(s => s.Name == name);
        }

        [Fact]
        public void TheStartBuildsTheScenariosOfTheConfiguredVersion()
        {
            TemporaryWorkingDirectory.ReloadSettings();
            var settings = SymeTixConfiguration.Default;
            settings.DummyIp = "127.0.0.1";
            settings.DummyPort = NetworkTests.FreePort();
            settings.VersionConfiguration = new VersionConfiguration { ScenarioCount = 6, HasClinicalDeathExam = true, HasComa = true,
                HasBrokenLeg = true, HasClinicalDeathWithArterialBlood = true };
            using (var container = SymeTixStart.Start())
            {
                var repository = container.Resolve<IRepository>();
                // Only these six ids exist for this version, so GetScenarioById returns null for 8
                // below rather than throwing.
                Assert.Equal(new[] { 1, 2, 5, 6, 7, 9 }, repository.GetListOfScenarios().Select(s => s.Id));
                Assert.Equal(ScenarioType.Test, repository.GetScenarioByName("Клиническая смерть. Метод 30:2").Type);
                Assert.Equal(EScenarioMode.BrokenLeg, repository.GetScenarioById(7).ScenarioMode);
                Assert.Null(repository.GetScenarioById(8));
                Assert.Equal(5, repository.GetScenarioByMode(EScenarioMode.Precardial).Id);
                // The eye indicator's image, as the screen builds its path.
                Assert.Equal("eye_constricted.png", new Model(repository.GetScenarioById(1).Indicators[4], "eye").GetPath());
            }
        }

        [Fact]
        public void GroupsHoldTheirStudentsUntilRemoved()
        {
            var repository = NewRepository();
            // A duplicate group name is refused with false instead of an exception.
            Assert.True(repository.CreateGroup("101"));
            Assert.False(repository.CreateGroup("101"));
            Assert.True(repository.CreateStudent("Иванов", "101"));
            Assert.True(repository.CreateStudent("Петров", "101"));
            // Group 102 was never created, and this call returns false.
            Assert.False(repository.CreateStudent("Иванов", "102"));
            repository.RemoveStudent(repository.GetStudentsByGroupName("101").Single(s => s.Name == "Петров").Id);

            // A fresh context reads what the file holds, not what the first one tracks.
            var reopened = NewRepository();
            // Single also proves the removed second student is gone from the database, not just
            // from the first context's tracking.
            var student = reopened.GetStudentsByGroupName("101").Single();
            Assert.Equal("Иванов", student.Name);
            Assert.Equal("101", student.Group.Name);
            // Removing the group also takes its remaining student with it, which the last fresh
            // repository confirms.
            reopened.RemoveGroup("101");
            Assert.Empty(reopened.GetAllListOfGroups());
            Assert.Empty(NewRepository().GetStudentsByGroupName("101"));
        }

        [Fact]
        public void TestResultsAreSavedListedAndRemoved()
        {
            var repository = NewRepository();
            var student = NewStudent(repository);
            repository.SaveTest(new Test { Student = student, TestName = "СЛР", QuestionCounts = 10, TrueAnswersCounts = 8, WrongAnswersCounts = 2 });

            var test = NewRepository().GetAllTestsByStudent(student).Single();
            Assert.Equal(8, test.TrueAnswersCounts);
            // This entity was loaded by another context, yet the first repository is asked to
            // remove it, and a third context confirms it is gone.
            repository.RemoveTest(test);
            Assert.Empty(NewRepository().GetAllTestsByStudent(student));
        }

        [Fact]
        public void TrainingsAreListedByTypeWithTheirActs()
        {
            var repository = NewRepository();
            var student = NewStudent(repository);
            repository.CreateTraining(new Training { Student = student, Name = "Экзамен", Acts = new List<Operation>
            {
                new Operation { Name = "Компрессия", Time = TimeSpan.FromSeconds(1) },
                new Operation { Name = "ИВЛ", Time = TimeSpan.FromSeconds(5) }
            } });
            // The second training has type 1 and the first the default type, so filtering by the
            // default below must return exactly one.
            repository.CreateTraining(new Training { Student = student, Name = "Другой", TrainingType = (ETrainingType)1 });

            var reopened = NewRepository();
            var training = reopened.GetAllTrainingsByTypeAndStudent(student, default(ETrainingType)).Single();
            Assert.Equal("Экзамен", training.Name);
            // Sorted by Time because the order in which acts come back is not asserted; ascending
            // times give the names in the order they were added.
            Assert.Equal(new[] { "Компрессия", "ИВЛ" }, reopened.GetOperationByExam(training).OrderBy(a => a.Time).Select(a => a.Name));
            reopened.RemoveTraining(training);
            Assert.Empty(NewRepository().GetAllTrainingsByTypeAndStudent(student, default(ETrainingType)));
            // The context behind the last fresh repository finds no operations left, so removing a
            // training removes its acts too.
            Assert.Empty(contexts.Last().Query<Operation>());
        }

        [Fact]
        public void RemovingAStudentRemovesTheirResults()
        {
            var repository = NewRepository();
            var student = NewStudent(repository);
            repository.SaveTest(new Test { Student = student, TestName = "СЛР" });
            repository.CreateTraining(new Training { Student = student, Acts = new List<Operation> { new Operation { Name = "ИВЛ" } } });

            // The student is removed through a different context from the one that created their
            // results, and the context made here must find every dependent table empty.
            NewRepository().RemoveStudent(student.Id);
            var context = contexts.Last();
            Assert.Empty(context.Query<Test>());
            Assert.Empty(context.Query<Training>());
            Assert.Empty(context.Query<Operation>());
        }
    }
}
