/*
 * Timer objective message made of shared ObjectiveBaseContent, a duration in whole seconds and
 * three optional ObjectiveResult sub-messages for the initial, completion and termination
 * outcomes. Null references and a zero duration are omitted from the output, and unknown fields
 * are retained through IExtensible.
 */
using AcierProtocol;

namespace AcierProtocol
{
  using System;
  using ProtoBuf;
  using System.ComponentModel;
  
  [Serializable, ProtoContract(Name=@"ObjectiveTimerContent")]
  public class ObjectiveTimerContent : IExtensible
  {
    private ObjectiveBaseContent _ObjectiveBaseContent;
    /// <summary>
    /// Stored as an int varint. A value of 0 is the default and is not written, while a negative
    /// value costs ten bytes under TwosComplement.
    /// </summary>
    private int _TimeInSeconds;
    /// <summary>
    /// The three result slots are independent references left null until assigned. A reader gets
    /// null for any slot absent from the message, so each must be checked before use.
    /// </summary>
    private ObjectiveResult _InitialResult;
    private ObjectiveResult _CompletionResult;
    private ObjectiveResult _TerminationResult;

    [DefaultValue(null)]
    [ProtoMember(1, IsRequired = false, Name=@"ObjectiveBaseContent", DataFormat = DataFormat.Default)]
    public ObjectiveBaseContent ObjectiveBaseContent
    {
      get { return _ObjectiveBaseContent; }
      set { _ObjectiveBaseContent = value; }
    }

    [DefaultValue(default(int))]
    [ProtoMember(2, IsRequired = false, Name=@"TimeInSeconds", DataFormat = DataFormat.TwosComplement)]
    public int TimeInSeconds
    {
      get { return _TimeInSeconds; }
      set { _TimeInSeconds = value; }
    }

    [DefaultValue(null)]
    [ProtoMember(3, IsRequired = false, Name=@"InitialResult", DataFormat = DataFormat.Default)]
    public ObjectiveResult InitialResult
    {
      get { return _InitialResult; }
      set { _InitialResult = value; }
    }

    [DefaultValue(null)]
    [ProtoMember(4, IsRequired = false, Name=@"CompletionResult", DataFormat = DataFormat.Default)]
    public ObjectiveResult CompletionResult
    {
      get { return _CompletionResult; }
      set { _CompletionResult = value; }
    }

    [DefaultValue(null)]
    [ProtoMember(5, IsRequired = false, Name=@"TerminationResult", DataFormat = DataFormat.Default)]
    public ObjectiveResult TerminationResult
    {
      get { return _TerminationResult; }
      set { _TerminationResult = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
