/*
 * Holds the parameters of one request: upload handler, session id, file name, metadata and an
 * integer type, each exposed as a get/set property over a private field with no checks.
 */
using System.Collections.Generic;

namespace ObsaNor.Services
{
    public class SignPhieuTrinhParameter
    {
      private string fileUploadHandler;
      private string sessionId;
      private string fileName;
      private List<KeyValue> metaData;
      private int type;

      public string FileUploadHandler
      {
        get
        {
          return this.fileUploadHandler;
        }
        set
        {
          this.fileUploadHandler = value;
        }
      }

      public string SessionId
      {
        get
        {
          return this.sessionId;
        }
        set
        {
          this.sessionId = value;
        }
      }

      public string FileName
      {
        get
        {
          return this.fileName;
        }
        set
        {
          this.fileName = value;
        }
      }

      /// <summary>
      /// The list is stored and returned by reference, so changes made through the getter change
      /// this object; it is null until set.
      /// </summary>
      public List<KeyValue> MetaData
      {
        get
        {
          return this.metaData;
        }
        set
        {
          this.metaData = value;
        }
      }

      /// <summary>
      /// No range check is applied; it stays 0 when never assigned.
      /// </summary>
      public int Type
      {
        get
        {
          return this.type;
        }
        set
        {
          this.type = value;
        }
      }
    }
}
