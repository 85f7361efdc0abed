/*
 * Declares the exam enums for question kind, answer control and layout direction; question-kind
 * codes start at 1, so a default Field value of 0 matches no member.
 */
namespace Ixrivan.Exam
{
    public enum Field
    {
        FillBlank = 1, //填空
        ChoiceOnly = 2,//单选
        ChoiceMulti = 3,//多选
        TrueOrFalse = 4,//判断
        Subject = 5//问答
    }


    public enum Presentation
    {
        TextBox = 0,

        TextArea = 1,

        YesOrNo = 2,

        CheckBox = 3,

        RadioButon = 4,

        DorpDownList = 5,

        File = 6
    }

    public enum Permutation
    {
        Auto = 0,
        Horizontal = 1,
        Vertical = 2
    }
}
