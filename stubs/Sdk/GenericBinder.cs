// Stand-in for the host's plug-in SDK: the binder base and the context the host hands to it.
using System;
using System.ComponentModel;

namespace BelveNex.Plugins
{
    public interface IContext
    {
        ActivityInfo Info { get; }
        bool IsTaskAborting { get; }
        int Progress { get; set; }
        string Encrypt(string text);
        string Decrypt(string text);
        bool IsEncrypted(string text);
        void Log(string message);

        /// <summary>
        /// Runs the action and logs instead of raising what it throws.
        /// </summary>
        [Obsolete("Muffling hides errors from the task.")]
        void Muffle(Action action);
    }

    /// <summary>
    /// Moves a step's settings between its AML attributes (Load, Save) and the editor's properties.
    /// </summary>
    public abstract class GenericBinder : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }

        public virtual void Load(AmlParam p, IContext context)
        {
        }

        public virtual void Save(AmlParam p, IContext context)
        {
        }

        /// <summary>
        /// The value of a required setting; an empty one throws, naming the setting.
        /// </summary>
        protected string GetString(string name, string value)
        {
            if (string.IsNullOrEmpty(value)) throw new MissingRequiredParameterException(name);
            return value;
        }

        protected int GetInt(string name, string value)
        {
            int result;
            if (!int.TryParse(GetString(name, value), out result))
                throw new BelveNexException(10007, string.Format("The parameter '{0}' is not a whole number: '{1}'.", name, value));
            return result;
        }
    }
}
