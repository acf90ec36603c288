/*
 * Declares the trainer-side data operations. Groups are created and removed by name, while
 * students are created into a group by name but removed by numeric id. Tests and trainings are
 * saved, listed and removed per student. The built-in scenarios are looked up by name, id or mode,
 * and UpdateScenarios rewrites them in one call.
 */
using System.Collections.Generic;
using SymeTix.Common.Enums;
using SymeTix.DataAccessCore.Models.Sessions;
using SymeTix.DataAccessCore.Models.Student;
using SymeTix.DataAccessCore.Models.Training;
using TrainingModel = SymeTix.DataAccessCore.Models.Training.Training;
using StudentModel = SymeTix.DataAccessCore.Models.Student.Student;

namespace SymeTix.DataAccessCore.Models
{
    /// <summary>
    /// The trainer's groups, students, test results and trainings, and the built-in scenarios.
    /// </summary>
    public interface IRepository
    {
        List<Group> GetAllListOfGroups();

        ICollection<StudentModel> GetStudentsByGroupName(string groupName);

        bool CreateGroup(string groupName);

        bool CreateStudent(string studentName, string groupName);

        void CreateTraining(TrainingModel training);

        void RemoveGroup(string groupName);

        void RemoveStudent(int studentId);

        void SaveTest(Test test);

        void RemoveTest(Test test);

        List<Test> GetAllTestsByStudent(StudentModel student);

        List<TrainingModel> GetAllTrainingsByTypeAndStudent(StudentModel student, ETrainingType trainingType);

        void RemoveTraining(TrainingModel training);

        List<Operation> GetOperationByExam(TrainingModel training);

        List<Scenario> GetListOfScenarios();

        Scenario GetScenarioByName(string name);

        Scenario GetScenarioById(int id);

        Scenario GetScenarioByMode(EScenarioMode mode);

        /// <summary>
        /// Every setting after count is a plain bool, so two swapped positional arguments still
        /// compile; naming the arguments at the call site keeps their order visible.
        /// </summary>
        void UpdateScenarios(
            int count,
            bool hasClnicalExam,
            bool hasComa,
            bool hasArterialBlood,
            bool hasBrokenLeg,
            bool hasClinicalDeathWithArterialBlood,
            bool hasVentilationFreeReanimation,
            bool hasVentilationFreeReanimationExam);
    }
}
