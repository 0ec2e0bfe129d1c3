/*
 * Maps a message-dispatch database onto Entity Framework ObjectContext classes: a container that
 * exposes five entity sets, a Message entity that links to exactly one status, one type and one
 * body type, three small Id/Code entity types, and a PARAM_VALUE_PAIR table. CreateEmailMessage
 * holds the only logic. It opens its own container, finds the linked rows by fixed code strings,
 * fills a new Message, then adds and saves it in a single call. Every scalar setter wraps the
 * field write in ReportPropertyChanging and ReportPropertyChanged, so the owning context records
 * the edit for SaveChanges. The relationship names in the assembly-level attributes must match the
 * strings the navigation properties pass to the relationship manager.
 */
using System;
using System.Linq;

[assembly: global::System.Data.Objects.DataClasses.EdmSchemaAttribute()]

[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MessageDispatcherDAL", "MessageStatusMessage", "MessageStatus", global::System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(MessageDispatcherDAL.MessageStatus), "Message", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MessageDispatcherDAL.Message))]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MessageDispatcherDAL", "MessageTypeMessage", "MessageType", global::System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(MessageDispatcherDAL.MessageType), "Message", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MessageDispatcherDAL.Message))]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MessageDispatcherDAL", "MessageBodyTypeMessage", "MessageBodyType", global::System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(MessageDispatcherDAL.MessageBodyType), "Message", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MessageDispatcherDAL.Message))]

namespace MessageDispatcherDAL {

/////----------------------------------------------------------------------------------------------------
/// MessageDispatcherDALContainer and the Message class -------------------------------------------------
///----------------------------------------------------------------------------------------------------
public class MessageDispatcherDALContainer : global::System.Data.Objects.ObjectContext {
    /// <summary>
    /// Each ObjectSet field starts null and is created the first time its property is read, then
    /// reused for the life of this context.
    /// </summary>
    private global::System.Data.Objects.ObjectSet<Message> _Messages;

    private global::System.Data.Objects.ObjectSet<MessageStatus> _MessageStatuses;

    private global::System.Data.Objects.ObjectSet<MessageType> _MessageTypes;

    private global::System.Data.Objects.ObjectSet<MessageBodyType> _MessageBodyTypes;

    private global::System.Data.Objects.ObjectSet<PARAM_VALUE_PAIR> _PARAM_VALUE_PAIR;

    /// <summary>
    /// Initializes a new MessageDispatcherDALContainer object using the connection string found in the 'MessageDispatcherDALContainer' section of the application configuration file.
    /// </summary>
    public MessageDispatcherDALContainer() : 
            base("name=MessageDispatcherDALContainer", "MessageDispatcherDALContainer") {
        // Lazy loading is on, so reading a navigation property such as Message.MessageStatus
        // queries the database on first access, as long as this context still tracks the entity
        // and has not been disposed.
        this.ContextOptions.LazyLoadingEnabled = true;
    }

    /// <summary>
    /// Initialize a new MessageDispatcherDALContainer object.
    /// </summary>
    public MessageDispatcherDALContainer(string connectionString) : 
            base(connectionString, "MessageDispatcherDALContainer") {
        // Every constructor turns lazy loading on, so navigation behaves the same whichever
        // connection source the caller uses.
        this.ContextOptions.LazyLoadingEnabled = true;
    }

    /// <summary>
    /// Initialize a new MessageDispatcherDALContainer object.
    /// </summary>
    public MessageDispatcherDALContainer(global::System.Data.EntityClient.EntityConnection connection) : 
            base(connection, "MessageDispatcherDALContainer") {
        // The connection-based constructor takes an EntityConnection the caller built; the
        // container name passed to the base must still match the model's container name.
        this.ContextOptions.LazyLoadingEnabled = true;
    }

    /// <summary>
    /// The string given to CreateObjectSet and AddObject must match an entity set name in the
    /// model; a typo is not caught at compile time and fails only when the set is first used.
    /// </summary>
    public global::System.Data.Objects.ObjectSet<Message> Messages {
        get {
            // The first read creates the set, and later reads return the same instance, so every
            // query built from it runs against this context.
            if ((this._Messages == null)) {
                this._Messages = base.CreateObjectSet<Message>("Messages");
            }
            return this._Messages;
        }
    }

    public global::System.Data.Objects.ObjectSet<MessageStatus> MessageStatuses {
        get {
            if ((this._MessageStatuses == null)) {
                this._MessageStatuses = base.CreateObjectSet<MessageStatus>("MessageStatuses");
            }
            return this._MessageStatuses;
        }
    }

    public global::System.Data.Objects.ObjectSet<MessageType> MessageTypes {
        get {
            if ((this._MessageTypes == null)) {
                this._MessageTypes = base.CreateObjectSet<MessageType>("MessageTypes");
            }
            return this._MessageTypes;
        }
    }

    public global::System.Data.Objects.ObjectSet<MessageBodyType> MessageBodyTypes {
        get {
            if ((this._MessageBodyTypes == null)) {
                this._MessageBodyTypes = base.CreateObjectSet<MessageBodyType>("MessageBodyTypes");
            }
            return this._MessageBodyTypes;
        }
    }

    /// <summary>
    /// Follows the same create-once pattern as the other sets, under the entity set name
    /// PARAM_VALUE_PAIR.
    /// </summary>
    public global::System.Data.Objects.ObjectSet<PARAM_VALUE_PAIR> PARAM_VALUE_PAIR {
        get {
            if ((this._PARAM_VALUE_PAIR == null)) {
                this._PARAM_VALUE_PAIR = base.CreateObjectSet<PARAM_VALUE_PAIR>("PARAM_VALUE_PAIR");
            }
            return this._PARAM_VALUE_PAIR;
        }
    }

    /// <summary>
    /// AddObject marks the entity as Added in this context; nothing reaches the database until
    /// SaveChanges is called on the same container.
    /// </summary>
    public void AddToMessages(Message message) {
        base.AddObject("Messages", message);
    }

    public void AddToMessageStatuses(MessageStatus messageStatus) {
        base.AddObject("MessageStatuses", messageStatus);
    }

    public void AddToMessageTypes(MessageType messageType) {
        base.AddObject("MessageTypes", messageType);
    }

    public void AddToMessageBodyTypes(MessageBodyType messageBodyType) {
        base.AddObject("MessageBodyTypes", messageBodyType);
    }

    /// <summary>
    /// Same as the other AddTo methods: the row is only queued for insert, and SaveChanges on this
    /// container writes it.
    /// </summary>
    public void AddToPARAM_VALUE_PAIR(PARAM_VALUE_PAIR pARAM_VALUE_PAIR) {
        base.AddObject("PARAM_VALUE_PAIR", pARAM_VALUE_PAIR);
    }
}

/// <summary>
/// Entity for the Messages set. IsReference=true makes the data contract serializer keep object
/// identity, so a status shared by many messages is written once and reference cycles do not
/// recurse forever.
/// </summary>
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
[global::System.Serializable()]
[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MessageDispatcherDAL", Name="Message")]
public class Message : global::System.Data.Objects.DataClasses.EntityObject {

    /// <summary>
    /// Builds and saves one email Message with its own short-lived container, so the caller needs
    /// no context and gets nothing back. Receivers, CC and BCC are stored exactly as given, each in
    /// one string. Sender and Receivers must be non-null, because their setters reject null.
    /// </summary>
    public static void CreateEmailMessage(string i_strSender, string i_strReceivers, string i_ccReceivers, string i_bccReceivers, 
					string i_strSubject, string i_strBody, bool i_boolIsHtml) {
	    // The lookups and the save share this one container, so the status, type and body-type
	    // rows assigned below are tracked by the same context that inserts the message.
	    using (MessageDispatcherDALContainer _dbContainer = new MessageDispatcherDALContainer()) {
		    Message message = new Message();
		    message.BCCReceivers = i_bccReceivers;
            message.Body = i_strBody;
		    message.CCReceivers = i_ccReceivers;
		    // DateTime.Now is read twice, so the creation and update stamps are equal or a few
		    // ticks apart, and both are in local time rather than UTC.
		    message.DateTimeOfCreation = DateTime.Now;
            message.DateTimeOfUpdate = DateTime.Now;
		    // i_boolIsHtml chooses the body-type row by code: true selects Code "html", false
		    // selects "plain". FirstOrDefault yields null when no row has that code, and that null
		    // is what gets assigned.
		    if (i_boolIsHtml) {
			    message.MessageBodyType = (from p in _dbContainer.MessageBodyTypes where p.Code == "html" select p).FirstOrDefault();
		    } else {
			    message.MessageBodyType = (from p in _dbContainer.MessageBodyTypes where p.Code == "plain" select p).FirstOrDefault();
		    }
		    // New messages start with status code NEW and type code email. Each lookup is its own
		    // query, and if a code appears more than once, one of the matching rows is taken with
		    // no ordering applied.
		    message.MessageStatus = (from s in _dbContainer.MessageStatuses where s.Code == "NEW" select s).FirstOrDefault();
		    message.MessageType = (from t in _dbContainer.MessageTypes where t.Code == "email" select t).FirstOrDefault();
            // The failure count starts at zero; as an Int16 it can hold up to 32767.
            message.NumberOfFailures = 0;
		    message.Receivers = i_strReceivers;
		    message.Sender = i_strSender;
            message.Subject = i_strSubject;
           // Adding to Messages queues the insert, and SaveChanges runs it. If SaveChanges throws,
           // the exception leaves this method, and the using block still disposes the container.
           _dbContainer.Messages.AddObject(message);
           _dbContainer.SaveChanges();
        }
    }

    /// <summary>
    /// Create a new Message object.
    /// </summary>
    /// <param name="id">Initial value of the Id property.</param>
    /// <param name="sender">Initial value of the Sender property.</param>
    /// <param name="receivers">Initial value of the Receivers property.</param>
    /// <param name="dateTimeOfCreation">Initial value of the DateTimeOfCreation property.</param>
    /// <param name="dateTimeOfUpdate">Initial value of the DateTimeOfUpdate property.</param>
    /// <param name="numberOfFailures">Initial value of the NumberOfFailures property.</param>
    public static Message CreateMessage(global::System.Int64 id, global::System.String sender, global::System.String receivers, global::System.DateTime dateTimeOfCreation, global::System.DateTime dateTimeOfUpdate, global::System.Int16 numberOfFailures) {
        // Sets only the properties whose columns are declared non-nullable. Subject, Body, CC,
        // BCC, ProcessResultMessage and the three references stay unset. The new entity belongs to
        // no context until it is added to one.
        Message message = new Message();
        message.Id = id;
        message.Sender = sender;
        message.Receivers = receivers;
        message.DateTimeOfCreation = dateTimeOfCreation;
        message.DateTimeOfUpdate = dateTimeOfUpdate;
        message.NumberOfFailures = numberOfFailures;
        return message;
    }

    /// <summary>
    /// Backing field for the entity key, a 64-bit value, unlike the 32-bit keys of the other entity
    /// types in this file.
    /// </summary>
    private global::System.Int64 _Id;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int64 Id {
        get {
            return this._Id;
        }
        set {
            // The change is reported only when the value differs, so assigning the same key again
            // sends no notification to the tracking context.
            if ((this._Id != value)) {
                this.ReportPropertyChanging("Id");
                this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Id");
            }
        }
    }

    private global::System.String _Sender;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String Sender {
        get {
            return this._Sender;
        }
        set {
            // Unlike the key setter, this reports a change even when the new value equals the old
            // one.
            this.ReportPropertyChanging("Sender");
            // Passing false makes SetValidValue reject null, matching IsNullable=false on the
            // attribute above.
            this._Sender = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
            this.ReportPropertyChanged("Sender");
        }
    }

    private global::System.String _Receivers;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String Receivers {
        get {
            return this._Receivers;
        }
        set {
            this.ReportPropertyChanging("Receivers");
            // Receivers follows the same non-null rule as Sender; several addresses, if any,
            // arrive as one string.
            this._Receivers = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
            this.ReportPropertyChanged("Receivers");
        }
    }

    private global::System.String _CCReceivers;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String CCReceivers {
        get {
            return this._CCReceivers;
        }
        set {
            this.ReportPropertyChanging("CCReceivers");
            // Passing true lets SetValidValue accept null, so CC may be absent. BCC, Subject, Body
            // and ProcessResultMessage use the same nullable rule.
            this._CCReceivers = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
            this.ReportPropertyChanged("CCReceivers");
        }
    }

    private global::System.String _BCCReceivers;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String BCCReceivers {
        get {
            return this._BCCReceivers;
        }
        set {
            this.ReportPropertyChanging("BCCReceivers");
            this._BCCReceivers = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
            this.ReportPropertyChanged("BCCReceivers");
        }
    }

    private global::System.String _Subject;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String Subject {
        get {
            return this._Subject;
        }
        set {
            this.ReportPropertyChanging("Subject");
            this._Subject = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
            this.ReportPropertyChanged("Subject");
        }
    }

    private global::System.String _Body;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String Body {
        get {
            return this._Body;
        }
        set {
            this.ReportPropertyChanging("Body");
            this._Body = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
            this.ReportPropertyChanged("Body");
        }
    }

    /// <summary>
    /// Nullable text; CreateEmailMessage leaves it null when it creates a message.
    /// </summary>
    private global::System.String _ProcessResultMessage;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String ProcessResultMessage {
        get {
            return this._ProcessResultMessage;
        }
        set {
            this.ReportPropertyChanging("ProcessResultMessage");
            this._ProcessResultMessage = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
            this.ReportPropertyChanged("ProcessResultMessage");
        }
    }

    private global::System.DateTime _DateTimeOfCreation;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.DateTime DateTimeOfCreation {
        get {
            return this._DateTimeOfCreation;
        }
        set {
            this.ReportPropertyChanging("DateTimeOfCreation");
            // DateTime is a value type, so this SetValidValue overload takes no null flag; the
            // attribute still marks the column non-nullable.
            this._DateTimeOfCreation = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            this.ReportPropertyChanged("DateTimeOfCreation");
        }
    }

    private global::System.DateTime _DateTimeOfUpdate;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.DateTime DateTimeOfUpdate {
        get {
            return this._DateTimeOfUpdate;
        }
        set {
            this.ReportPropertyChanging("DateTimeOfUpdate");
            this._DateTimeOfUpdate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            this.ReportPropertyChanged("DateTimeOfUpdate");
        }
    }

    /// <summary>
    /// Stored as a 16-bit count. CreateEmailMessage sets it to zero, and the setter itself applies
    /// no range check.
    /// </summary>
    private global::System.Int16 _NumberOfFailures;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int16 NumberOfFailures {
        get {
            return this._NumberOfFailures;
        }
        set {
            this.ReportPropertyChanging("NumberOfFailures");
            this._NumberOfFailures = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            this.ReportPropertyChanged("NumberOfFailures");
        }
    }

    /// <summary>
    /// Reads and writes go through the relationship manager with relationship MessageStatusMessage
    /// and role MessageStatus, which must match the assembly attribute. Reading Value can trigger a
    /// lazy load. XmlIgnore and SoapIgnore keep this property out of XML and SOAP output, while
    /// DataMember keeps it in data contract serialization.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MessageDispatcherDAL", "MessageStatusMessage", "MessageStatus")]
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public MessageStatus MessageStatus {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<MessageStatus>("MessageDispatcherDAL.MessageStatusMessage", "MessageStatus").Value;
        }
        // Assigning a status replaces the single related row allowed by the one-to-many
        // relationship; the context sees this as a relationship change, not a scalar edit.
        set {
            ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<MessageStatus>("MessageDispatcherDAL.MessageStatusMessage", "MessageStatus").Value = value;
        }
    }

    /// <summary>
    /// Exposes the EntityReference itself, so callers can call Load or read its EntityKey without
    /// fetching the status row. BrowsableAttribute(false) hides it from designer property grids.
    /// </summary>
    [global::System.ComponentModel.BrowsableAttribute(false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Data.Objects.DataClasses.EntityReference<MessageStatus> MessageStatusReference {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<MessageStatus>("MessageDispatcherDAL.MessageStatusMessage", "MessageStatus");
        }
        set {
            // A null assignment is ignored; only a non-null reference is handed to
            // InitializeRelatedReference.
            if ((value != null)) {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<MessageStatus>("MessageDispatcherDAL.MessageStatusMessage", "MessageStatus", value);
            }
        }
    }

    /// <summary>
    /// Same pattern as MessageStatus, over relationship MessageTypeMessage with role MessageType.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MessageDispatcherDAL", "MessageTypeMessage", "MessageType")]
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public MessageType MessageType {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<MessageType>("MessageDispatcherDAL.MessageTypeMessage", "MessageType").Value;
        }
        set {
            ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<MessageType>("MessageDispatcherDAL.MessageTypeMessage", "MessageType").Value = value;
        }
    }

    /// <summary>
    /// Reference accessor for the type relationship; it works like MessageStatusReference.
    /// </summary>
    [global::System.ComponentModel.BrowsableAttribute(false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Data.Objects.DataClasses.EntityReference<MessageType> MessageTypeReference {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<MessageType>("MessageDispatcherDAL.MessageTypeMessage", "MessageType");
        }
        set {
            if ((value != null)) {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<MessageType>("MessageDispatcherDAL.MessageTypeMessage", "MessageType", value);
            }
        }
    }

    /// <summary>
    /// Same pattern again, over relationship MessageBodyTypeMessage with role MessageBodyType.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MessageDispatcherDAL", "MessageBodyTypeMessage", "MessageBodyType")]
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    [global::System.Xml.Serialization.SoapIgnoreAttribute()]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public MessageBodyType MessageBodyType {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<MessageBodyType>("MessageDispatcherDAL.MessageBodyTypeMessage", "MessageBodyType").Value;
        }
        set {
            ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<MessageBodyType>("MessageDispatcherDAL.MessageBodyTypeMessage", "MessageBodyType").Value = value;
        }
    }

    [global::System.ComponentModel.BrowsableAttribute(false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Data.Objects.DataClasses.EntityReference<MessageBodyType> MessageBodyTypeReference {
        get {
            return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<MessageBodyType>("MessageDispatcherDAL.MessageBodyTypeMessage", "MessageBodyType");
        }
        set {
            // As with the other reference setters, null leaves the existing reference untouched.
            if ((value != null)) {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<MessageBodyType>("MessageDispatcherDAL.MessageBodyTypeMessage", "MessageBodyType", value);
            }
        }
    }
}

///----------------------------------------------------------------------------------------------------
/// MessageStatus ---------------------------------------------------------------------------------------
///----------------------------------------------------------------------------------------------------
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
[global::System.Serializable()]
[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MessageDispatcherDAL", Name="MessageStatus")]
public class MessageStatus : global::System.Data.Objects.DataClasses.EntityObject {
    /// <summary>
    /// Create a new MessageStatus object.
    /// </summary>
    /// <param name="id">Initial value of the Id property.</param>
    /// <param name="code">Initial value of the Code property.</param>
    public static MessageStatus CreateMessageStatus(global::System.Int32 id, global::System.String code) {
        // The factory sets both required properties. A null code is rejected by the Code setter.
        MessageStatus messageStatus = new MessageStatus();
        messageStatus.Id = id;
        messageStatus.Code = code;
        return messageStatus;
    }

    private global::System.Int32 _Id;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int32 Id {
        get {
            return this._Id;
        }
        set {
            // Same guard as Message.Id: an unchanged key raises no change notification.
            if ((this._Id != value)) {
                this.ReportPropertyChanging("Id");
                this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Id");
            }
        }
    }

    private global::System.String _Code;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String Code {
        get {
            return this._Code;
        }
        set {
            this.ReportPropertyChanging("Code");
            // Code holds the text CreateEmailMessage searches for, such as NEW. It may not be
            // null.
            this._Code = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
            this.ReportPropertyChanged("Code");
        }
    }
}

///----------------------------------------------------------------------------------------------------
/// MessageType -----------------------------------------------------------------------------------------
///----------------------------------------------------------------------------------------------------
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
[global::System.Serializable()]
[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MessageDispatcherDAL", Name="MessageType")]
public class MessageType : global::System.Data.Objects.DataClasses.EntityObject {
    /// <summary>
    /// Create a new MessageType object.
    /// </summary>
    /// <param name="id">Initial value of the Id property.</param>
    /// <param name="code">Initial value of the Code property.</param>
    public static MessageType CreateMessageType(global::System.Int32 id, global::System.String code) {
        // The factory fills the key and the required code; the entity is not attached to any
        // context.
        MessageType messageType = new MessageType();
        messageType.Id = id;
        messageType.Code = code;
        return messageType;
    }

    private global::System.Int32 _Id;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int32 Id {
        get {
            return this._Id;
        }
        set {
            if ((this._Id != value)) {
                this.ReportPropertyChanging("Id");
                this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Id");
            }
        }
    }

    private global::System.String _Code;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String Code {
        get {
            return this._Code;
        }
        set {
            this.ReportPropertyChanging("Code");
            // CreateEmailMessage finds its type row by Code email, so a row with that code must
            // exist for new messages to get a type.
            this._Code = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
            this.ReportPropertyChanged("Code");
        }
    }
}

///----------------------------------------------------------------------------------------------------
/// MessageBodyType -------------------------------------------------------------------------------------
///----------------------------------------------------------------------------------------------------
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
[global::System.Serializable()]
[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MessageDispatcherDAL", Name="MessageBodyType")]
public class MessageBodyType : global::System.Data.Objects.DataClasses.EntityObject {
    /// <summary>
    /// Create a new MessageBodyType object.
    /// </summary>
    /// <param name="id">Initial value of the Id property.</param>
    /// <param name="code">Initial value of the Code property.</param>
    public static MessageBodyType CreateMessageBodyType(global::System.Int32 id, global::System.String code) {
        // The factory for body types follows the same two-property pattern as the status and type
        // factories.
        MessageBodyType messageBodyType = new MessageBodyType();
        messageBodyType.Id = id;
        messageBodyType.Code = code;
        return messageBodyType;
    }

    private global::System.Int32 _Id;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int32 Id {
        get {
            return this._Id;
        }
        set {
            if ((this._Id != value)) {
                this.ReportPropertyChanging("Id");
                this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Id");
            }
        }
    }

    private global::System.String _Code;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String Code {
        get {
            return this._Code;
        }
        set {
            this.ReportPropertyChanging("Code");
            // CreateEmailMessage matches Code against html or plain, depending on its HTML flag.
            this._Code = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
            this.ReportPropertyChanged("Code");
        }
    }
}

///----------------------------------------------------------------------------------------------------
/// PARAM_VALUE_PAIR ------------------------------------------------------------------------------------
///----------------------------------------------------------------------------------------------------
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
[global::System.Serializable()]
[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MessageDispatcherDAL", Name="PARAM_VALUE_PAIR")]
public class PARAM_VALUE_PAIR : global::System.Data.Objects.DataClasses.EntityObject {
    /// <summary>
    /// Create a new PARAM_VALUE_PAIR object.
    /// </summary>
    /// <param name="id">Initial value of the ID property.</param>
    public static PARAM_VALUE_PAIR CreatePARAM_VALUE_PAIR(global::System.Int32 id) {
        // Only the key is set. PARAM, VALUE, COMPANY_ID, SERVICE_ID and DESCRIPTION are all
        // nullable and stay null.
        PARAM_VALUE_PAIR pARAM_VALUE_PAIR = new PARAM_VALUE_PAIR();
        pARAM_VALUE_PAIR.ID = id;
        return pARAM_VALUE_PAIR;
    }

    /// <summary>
    /// The key property is spelled ID in upper case, unlike Id on the other entities, and code that
    /// uses it must follow that spelling.
    /// </summary>
    private global::System.Int32 _ID;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int32 ID {
        get {
            return this._ID;
        }
        set {
            if ((this._ID != value)) {
                this.ReportPropertyChanging("ID");
                this._ID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ID");
            }
        }
    }

    private global::System.String _PARAM;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String PARAM {
        get {
            return this._PARAM;
        }
        set {
            this.ReportPropertyChanging("PARAM");
            // Passing true accepts null; VALUE and DESCRIPTION use the same rule.
            this._PARAM = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
            this.ReportPropertyChanged("PARAM");
        }
    }

    private global::System.String _VALUE;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String VALUE {
        get {
            return this._VALUE;
        }
        set {
            this.ReportPropertyChanging("VALUE");
            this._VALUE = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
            this.ReportPropertyChanged("VALUE");
        }
    }

    /// <summary>
    /// Nullable&lt;int&gt; lets the column hold no value, in which case HasValue is false.
    /// SERVICE_ID works the same way.
    /// </summary>
    private Nullable<global::System.Int32> _COMPANY_ID;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public Nullable<global::System.Int32> COMPANY_ID {
        get {
            return this._COMPANY_ID;
        }
        set {
            this.ReportPropertyChanging("COMPANY_ID");
            // This SetValidValue overload takes a nullable int, so null passes through unchanged.
            this._COMPANY_ID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            this.ReportPropertyChanged("COMPANY_ID");
        }
    }

    private Nullable<global::System.Int32> _SERVICE_ID;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public Nullable<global::System.Int32> SERVICE_ID {
        get {
            return this._SERVICE_ID;
        }
        set {
            this.ReportPropertyChanging("SERVICE_ID");
            this._SERVICE_ID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            this.ReportPropertyChanged("SERVICE_ID");
        }
    }

    private global::System.String _DESCRIPTION;

    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String DESCRIPTION {
        get {
            return this._DESCRIPTION;
        }
        set {
            this.ReportPropertyChanging("DESCRIPTION");
            // The last scalar of this entity, nullable like every column here except ID.
            this._DESCRIPTION = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
            this.ReportPropertyChanged("DESCRIPTION");
        }
    }
}

}
