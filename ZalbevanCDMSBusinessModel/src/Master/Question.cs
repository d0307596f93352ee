/*
 * Question record adding QuestionName text beside the inherited Name field.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Question : BaseData
    {
        public string QuestionName { get; set; }
    }
}
