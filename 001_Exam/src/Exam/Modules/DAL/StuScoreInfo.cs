/*
 * Carries one stuScore row between StuScoreDAL and its callers, with every field held as a string,
 * ids and Score included.
 */
namespace Exam.Modules.DAL
{
  public  class StuScoreInfo
    {
      private string _score_id;
      /// <summary>
      /// 自增ID
      /// </summary>
      public string score_id 
      {
          get { return _score_id; }
          set { _score_id = value; }
      }
      private string _Exam_id;
      /// <summary>
      /// 考试ID
      /// </summary>
      public string Exam_id 
      {
          get { return _Exam_id; }
          set { _Exam_id = value; }
      }
      private string _Person_Id;
      /// <summary>
      /// 学生ID
      /// </summary>
      public string Person_Id 
      {
          get { return _Person_Id; }
          set { _Person_Id = value; }
      }
      /// <summary>
      /// Score is kept as text. StuScoreDAL treats "" as no score when it chooses its update, and
      /// leaves Score null when the stored value is blank.
      /// </summary>
      private string _Score;
      /// <summary>
      /// 分数
      /// </summary>
      public string Score 
      {
          get { return _Score; }
          set { _Score = value; }
      }
      private string _Question_Id;
      /// <summary>
      /// 问题ID
      /// </summary>
      public string Question_Id 
      {
          get { return _Question_Id; }
          set { _Question_Id = value; }
      }
      private string _Answer;
      /// <summary>
      ///  学生答案
      /// </summary>
      public string Answer 
      {
          get { return _Answer; }
          set { _Answer = value; }
      }
      /// <summary>
      /// Holds the reference answer that AutoScore compares against. None of StuScoreDAL's SQL
      /// reads or writes it.
      /// </summary>
      private string _AnswerS;
      public string AnswerS 
      {
          get { return _AnswerS; }
          set { _AnswerS = value; }
      }
    }
}
