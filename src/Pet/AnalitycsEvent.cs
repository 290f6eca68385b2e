/*
 * Holds one analytics event: a type name and the Firebase parameters, in the order added; nothing
 * here sends it.
 */
using System.Collections.Generic;
using Firebase.Analytics;

namespace Pet {
    public class AnalitycsEvent {

        public string type;
        public List<Parameter> parameters = new List<Parameter>();

        public AnalitycsEvent(string _type) {
            type = _type;
        }

        public void AddParameter(Parameter _parameter) {
            parameters.Add(_parameter);
        }
    }
}
