/*
 * Holds an effect that names its implementation class through MethodName and carries string
 * parameters in MethodValues. LoadMethod looks that name up, once per instance, in the General,
 * Server and Activity effect namespaces. It creates an object of each type found and stores it in
 * the matching public field, and any type not found leaves its field null. ToJSON gives only the
 * effect ID.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using DrasaNia.Framework;


namespace CYMEZO.Game
{
    [ProtoContract]
    public class EffectSource : ISource, IJSON
    {
        /// <summary>
        /// Once set, this stops LoadMethod from running again. It is not serialized, so a
        /// deserialized copy resolves its types again on first use.
        /// </summary>
        private bool _hasLoaded;
        /// <summary>
        /// These fields are public and may be set beforehand. LoadMethod only fills the ones that
        /// are still null.
        /// </summary>
        public IGeneralEffect GeneralMethod;
        public IServerEffect ServerMethod;
        public IActivityEffect ActivityMethod;
        public EffectSource()
        {
            this.MethodValues = new List<string>();
        }
        [SourceField(Title = "效果编号")]
        [ProtoMember(1)]
        public int EffectID { get; set; }
        [SourceField(Title = "名称")]
        [ProtoMember(2)]
        public string Name { get; set; }
        [SourceField(Title = "对应方法")]
        [ProtoMember(3)]
        public string MethodName { get; set; }
        /// <summary>
        /// Kept as raw strings. Nothing in this class parses them.
        /// </summary>
        [SourceField(Title = "对应参数")]
        [ProtoMember(4)]
        public List<string> MethodValues { get; set; }
        public int SourceID
        {
            get { return EffectID; }
            set { EffectID = value; }
        }
        public string SourceName
        {
            get { return this.Name; }
        }
        [SourceField(Title = "发布状态", Order = 0)]
        public SourceStatus SourceStatus { get; set; }
        public int SourceVersion { get; set; }
        public object ToJSON()
        {
            // An anonymous object with a single property, id, holding EffectID.
            return new
            {
                id = EffectID
            };
        }
        public void LoadMethod()
        {
            if (this._hasLoaded)
                return;
            // The flag is set before any lookup. If a lookup, constructor or cast throws, later
            // calls still return early without trying again.
            this._hasLoaded = true;
            if (this.GeneralMethod == null)
            {
                // For example, a MethodName of "X" looks up CYMEZO.Game.GeneralModule.Effects.X.
                // The found type needs a public parameterless constructor for
                // Activator.CreateInstance and must implement IGeneralEffect, or the cast throws
                // InvalidCastException.
                var type = TypeHelper.GetType(string.Format("CYMEZO.Game.GeneralModule.Effects.{0}", this.MethodName));
                if (type != null)
                {
                    GeneralMethod = (IGeneralEffect)Activator.CreateInstance(type);
                }
            }
            if (this.ServerMethod == null)
            {
                var type = TypeHelper.GetType(string.Format("CYMEZO.Game.ServerModule.Effects.{0}", this.MethodName));
                if (type != null)
                {
                    ServerMethod = (IServerEffect)Activator.CreateInstance(type);
                }
            }
            if (this.ActivityMethod == null)
            {
                var type = TypeHelper.GetType(string.Format("CYMEZO.Game.ActivityModule.Effects.{0}", this.MethodName));
                if (type != null)
                {
                    ActivityMethod = (IActivityEffect)Activator.CreateInstance(type);
                }
            }
        }
        public void Initialize()
        {
        }
    }
}
