/*
 * Maps key combinations to actions for Windows Forms controls. Bindings are stored as key/action
 * pairs in registration order. They are added either through RegisterAction/RegisterCommand or
 * through the fluent KeyOperationBuilder that Add returns, which collects modifiers and a key and
 * then registers itself as the combination. When an observed control raises a key event, its args
 * are wrapped as a KeyCombination. Process then runs the first pair whose key code and modifiers
 * match exactly and marks the event handled when one does.
 */
using System.Collections;
using System.Windows.Forms;
using Framework.Variables;
using Keys=System.Windows.Forms.Keys;

namespace Framework.UI.WindowsForms{
    public class KeyBoardListener{
        public KeyOperationBuilder Add(){
            return new KeyOperationBuilder(this);
        }

        /// <summary>
        /// Pairs are appended without a duplicate check; if two pairs share a combination, Process
        /// only ever reaches the one registered first.
        /// </summary>
        public void RegisterAction(ActionVariable a, KeyCombination key){
            _keyListeners.Add(new keyActionPair(a, key));
        }

        /// <summary>
        /// Walks the pairs in registration order and stops at the first exact match, so the result
        /// says whether any binding matched, not whether its action actually ran.
        /// </summary>
        public bool Process(KeyCombination keys){
            foreach (keyActionPair o in _keyListeners){
                if (o.Invoke(keys)) return true;
            }
            return false;
        }

        public bool Process(KeyEventArgs e){
            return Process(new KeyArgsBridgeToKeyCombination(e));
        }

        public void ObserveKeyDown(System.Windows.Forms.Control c){
            c.KeyDown += new KeyEventHandler(c_KeyDown);
        }

        public void ObserveKeyUp(System.Windows.Forms.Control c){
            // Key-up events are routed to the same handler as key-down, so they are matched and
            // marked handled the same way.
            c.KeyUp += new KeyEventHandler(c_KeyDown);
        }

        private void c_KeyDown(object sender, KeyEventArgs e){
            // Handled is true only when a binding matched, so unmatched keys go on to the
            // control's normal processing.
            e.Handled = Process(e);
        }

        public void RegisterCommand(Command command, KeyCombination key, string name, params object[] formatParams){
            ActionVariable actionVariable = new ActionVariable(name, command);
            actionVariable.SetLabel(name, formatParams);
            RegisterAction(actionVariable, key);
        }

        public void RegisterCommand(CommandDelegate command, KeyCombination key, string name, params object[] formatParams){
            // The delegate is wrapped as a Command so both overloads share one registration path.
            RegisterCommand(CommandClass.BridgeForDelegate(command), key, name, formatParams);
        }

        private ArrayList _keyListeners = new ArrayList();

        private class keyActionPair{
            private ActionVariable _action;
            private KeyCombination _keys;

            public keyActionPair(ActionVariable action, KeyCombination keys){
                _action = action;
                _keys = keys;
            }

            public bool Invoke(KeyCombination keys){
                // Both parts must be equal, so a binding for Control+S does not fire for
                // Control+Shift+S. A match returns true whether or not the action could run, which
                // still ends the search in Process.
                if (keys.KeyCode == _keys.KeyCode && keys.Modifiers == _keys.Modifiers){
                    _action.InvokeIfYouCan();
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reads the event args on every access instead of copying the key values.
        /// </summary>
        private class KeyArgsBridgeToKeyCombination : KeyCombination{
            private KeyEventArgs _e;

            public KeyArgsBridgeToKeyCombination(KeyEventArgs e){
                _e = e;
            }

            #region KeyCombination Members

            public Keys KeyCode{
                get { return _e.KeyCode; }
            }

            public Keys Modifiers{
                get { return _e.Modifiers; }
            }

            #endregion
        }

        public interface KeyCombination{
            Keys KeyCode { get; }
            Keys Modifiers { get; }
        }

        /// <summary>
        /// Starts with Keys.None for both parts. The modifier properties OR their flag in and
        /// return the same builder, while Key and the named key properties replace the key. For
        /// example, Add().Control.Shift.Key(Keys.S) ends with Modifiers Control|Shift and KeyCode
        /// S. Invokes registers this builder object itself as the combination, so changing the
        /// builder afterwards changes the registered binding.
        /// </summary>
        public class KeyOperationBuilder : KeyCombination{
            private Keys _key;
            private Keys _modifiers;
            private KeyBoardListener _parent;

            internal KeyOperationBuilder(KeyBoardListener parent){
                _parent = parent;
                _key = Keys.None;
                _modifiers = Keys.None;
            }

            public KeyOperationBuilder Control{
                get{
                    _modifiers |= Keys.Control;
                    return this;
                }
            }

            public KeyOperationBuilder Alt{
                get{
                    _modifiers |= Keys.Alt;
                    return this;
                }
            }

            public KeyOperationBuilder Shift{
                get{
                    _modifiers |= Keys.Shift;
                    return this;
                }
            }

            public KeyOperationBuilder Key(Keys key){
                _key = key;
                return this;
            }

            public KeyOperationBuilder Enter{
                // Keys.Return is the same value as Keys.Enter.
                get{ return Key(Keys.Return); }
            }

            public KeyOperationBuilder Delete{
                get{ return Key(Keys.Delete); }
            }

            public KeyOperationBuilder Tab{
                get{ return Key(Keys.Tab); }
            }

            public KeyOperationBuilder Left{
                get{ return Key(Keys.Left); }
            }

            public KeyOperationBuilder Right{
                get{ return Key(Keys.Right); }
            }

            public KeyOperationBuilder Up{
                get{ return Key(Keys.Up); }
            }

            public KeyOperationBuilder Down{
                get{ return Key(Keys.Down); }
            }

            public void Invokes(ActionVariable a){
                _parent.RegisterAction(a, this);
            }

            public void Invokes(Command c, string name, params object[] formatParams){
                _parent.RegisterCommand(c, this, name, formatParams);
            }

            public void Invokes(CommandDelegate c, string name, params object[] formatParams){
                _parent.RegisterCommand(c, this, name, formatParams);
            }

            #region KeyCombination Members

            public Keys KeyCode{
                get { return _key; }
            }

            public Keys Modifiers{
                get { return _modifiers; }
            }

            #endregion
        }
    }
}
