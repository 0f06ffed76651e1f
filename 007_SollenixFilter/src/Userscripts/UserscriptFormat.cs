namespace Sollenix.Filter.Userscripts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using Sollenix.Commons.Utils;
    using System.Diagnostics.Contracts;
    
    /// <summary>
    /// Class to represent the template UserscriptFormat
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "12.0.0.0")]
    public class UserscriptFormat : UserscriptFormatBase
    {
        public UserscriptApiSettings ApiSettings { get; set; }

        public string ApiJs { get; set; }

        public List<string> Requires { get; set; }

        public Dictionary<string, string> Resources { get; set; }

        public string Content { get; set; }

        public string LeftToken { get; set; }

        public string RightToken { get; set; }

        /// <summary>
        /// Create the template output
        /// </summary>
        public virtual string TransformText()
        {

			this.Write("(function() {\t\r\n\r\n        var wrapped = top;\r\n        var deprecatedProperties = [\"webkitS" +
					"torageInfo\", \"webkitIndexedDB\", \"mozHidden\", \"mozVisibilityState\"];\r\n\r\n        /**" +
					"\r\n         * Wrapper for window object\r\n         */\r\n        var wrapper = {\r\n   " +
					"         listeners: {},\r\n\r\n            /**\r\n             * Removes the event liste" +
					"ner previously registered with addEventListener()\r\n             * @param eventType " +
					"- A string representing the event type to remove\r\n             * @param eventListene" +
					"r - The object that receives a notification when an event of the specified type occur" +
					"s\r\n             * @param options - An options object that specifies characteristics " +
					"about the event listener\r\n             */\r\n            removeEventListener: functio" +
					"n (eventType, eventListener, options) {\r\n                if (wrapper.listeners[eventL" +
					"istener]) {\r\n                    var eventListenerWrapper = wrapper.listeners[eventL" +
					"istener];\r\n                    wrapped.removeEventListener(eventType, eventListener" +
					"Wrapper, options);\r\n                }\r\n            },\r\n\r\n            /**\r\n        " +
					"     * Registers the specified listener on the EventTarget it\'s called on\r\n           " +
					"  * @param eventType - A string representing the event type to listen for\r\n           " +
					"  * @param eventListener - The object that receives a notification when an event of " +
					"the specified type occurs\r\n             * @param options - An options object that sp" +
					"ecifies characteristics about the event listener\r\n             */\r\n            addEven" +
					"tListener: function (eventType, eventListener, options) {\r\n                var event" +
					"ListenerWrapper;\r\n                if (wrapper.listeners[eventListener]) {\r\n           " +
					"         eventListenerWrapper = wrapper.listeners[eventListener];\r\n                } el" +
					"se {\r\n                    var eventListenerWrapper = function (e) {\r\n                 " +
					"       if (eventListener.handleEvent) {\r\n                            with (wrapper) {\r" +
					"\n                                eventListener.handleEvent(e);\r\n                     " +
					"       }\r\n                        } else {\r\n                            eventListener.ca" +
					"ll(document, e);\r\n                        }\r\n                    };\r\n              " +
					"      wrapper.listeners[eventListener] = eventListenerWrapper;\r\n                }\r\n          " +
					"      wrapped.addEventListener(eventType, eventListenerWrapper, options);\r\n           " +
					" },\r\n\r\n            /**\r\n             * Creates an event of the type specified\r\n         " +
					"    * @param eventType - A string representing the event type to create\r\n           " +
					"  */\r\n            createEvent: function (eventType) {\r\n                return wrap" +
					"ped.createEvent(eventType);\r\n            },\r\n\r\n            /**\r\n             * Disp" +
					"atches an event at the wrapper\r\n             * @param event - The Event object to be" +
					" dispatched.\r\n             */\r\n            dispatchEvent: function (event) {\r\n                " +
					"return wrapped.dispatchEvent(event);\r\n            },\r\n\r\n\t\t\t/**\r\n\t\t\t * Event obj" +
					"ect that currently being processed\r\n\t\t\t */\r\n\t\t\tEvent: function() {\r\n\t\t\t\treturn " +
					"wrapped.Event;\r\n\t\t\t}\r\n        };\r\n\r\n        (function () {\r\n            \'use " +
					"strict\';\r\n            // Init GM commands api\r\n            window.__cyvinix_gm_commands" +
					"_api = window.__cyvinix_gm_commands_api || {\r\n                commands: []\r\n           " +
					" };\r\n        })();\r\n\r\n        /**\r\n         * Calls the specified event handler wh" +
					"en body loaded\r\n         * @param eventListener - The object that receives a notifi" +
					"cation when an event of the specified type occurs\r\n         */\r\n        var runAtB" +
					"ody = function (eventListener) {\r\n            if (document.body) {\r\n                i" +
					"f (eventListener) {\r\n                    eventListener.call(document);\r\n             " +
					"   }\r\n            } else {\r\n                var listenEvents = [\"load\", \"DOMNodeInser" +
					"ted\", \"DOMContentLoaded\"];\r\n                var eventListenerWrapper = function () {" +
					"\r\n                    listenEvents.forEach(function (eventType) {\r\n               " +
					"         document.removeEventListener(eventType, eventListenerWrapper, false);\r\n    " +
					"                });\r\n                    runAtBody(eventListener);\r\n                };" +
					"\r\n\r\n                listenEvents.forEach(function (eventType) {\r\n                   " +
					" document.addEventListener(eventType, eventListenerWrapper, false);\r\n                " +
					"})\r\n            }\r\n        };\r\n\r\n        /**\r\n         * Calls the specified event" +
					" handler when document was successfully loaded\r\n         * @param eventListener - The" +
					" object that receives a notification when an event of the specified type occurs\r\n     " +
					"    */\r\n        var runAtDocumentEnd = function (eventListener) {\r\n            if (doc" +
					"ument.readyState == \"complete\" || document.readyState == \"loaded\" || document.readyState" +
					" == \"interactive\") {\r\n                if (eventListener) {\r\n                    eventL" +
					"istener.call(document);\r\n                }\r\n            } else {\r\n                var l" +
					"istenEvents = [\"DOMContentLoaded\", \"load\"];\r\n                var eventListenerWrapper " +
					"= function () {\r\n                    listenEvents.forEach(function (eventType) {\r\n     " +
					"                   document.removeEventListener(eventType, eventListenerWrapper, false" +
					");\r\n                    });\r\n                    runAtDocumentEnd(eventListener);\r\n      " +
					"          };\r\n\r\n                listenEvents.forEach(function (eventType) {\r\n       " +
					"             document.addEventListener(eventType, eventListenerWrapper, false);\r\n       " +
					"         })\r\n            }\r\n        };\r\n\r\n        /**\r\n         * Copies the prope" +
					"rties from wrappedObject to wrapperObject\r\n         * @param wrappedObject - object f" +
					"rom which properties copied\r\n         * @param wrapperObject - object to which prope" +
					"rties copied\r\n         */\r\n        var copyProperties = function (wrappedObject, wrap" +
					"perObject) {\r\n            var properties = [];\r\n            for (prop in wrappedObject)" +
					" {\r\n                properties.push(prop);\r\n            }\r\n\r\n            properties." +
					"forEach(function (propertyName) {\r\n                if (wrapperObject[propertyName] || d" +
					"eprecatedProperties.indexOf(propertyName) > -1) {\r\n                    return;\r\n       " +
					"         }\r\n\r\n                if (typeof (wrappedObject[propertyName]) === \'function\'" +
					") {\r\n                    var func = wrappedObject[propertyName];\r\n                    w" +
					"rapperObject[propertyName] = function () {\r\n                        return func.apply(" +
					"wrappedObject, arguments);\r\n                    }\r\n                } else {\r\n             " +
					"       Object.defineProperty(wrapperObject, propertyName, {\r\n                        get: " +
					"function () {\r\n                            return wrappedObject[propertyName];\r\n                        },\r" +
					"\n                        set: function (property_value) {\r\n                            wrapp" +
					"edObject[propertyName] = property_value;\r\n                        }\r\n                    });\r\n                " +
					"}\r\n            });\r\n        };\r\n\r\n        /**\r\n         * Initialize window and doc" +
					"ument wrappers.\r\n         * Schedule userscript to run.\r\n         */\r\n        var ini" +
					"tializeWindowWrapper = function () {\r\n            wrapper.window = wrapper;\r\n            w" +
					"rapper.Promise = wrapped.Promise;\r\n            wrapper.XMLHttpRequest = wrapped.XMLHttpRequest;\r\n            wrapper.DOMParser = wrapped.DOMParser;\r\n            wrapper.MutationObserver = wrapped." +
					"MutationObserver;\r\n            wrapper.document = document;\r\n            wrapper.top" +
					" = (window.top == window) ? wrapper : window.top;\r\n            wrapper.parent = (wind" +
					"ow.parent == window) ? wrapper : window.parent;\r\n\t\t\twrapper.escape = wrapped.escape;\r" +
					"\n            wrapper.self = wrapper;\r\n            if (typeof InstallTrigger !== \'und" +
					"efined\') {\r\n                wrapper.exportFunction = function (func, context, optio" +
					"ns) {\r\n                    if (options && options.defineAs) {\r\n                       " +
					" context[options.defineAs] = func;\r\n                    }\r\n\r\n                    return" +
					" func;\r\n                }\r\n\r\n                wrapper.createObjectIn = function (conte" +
					"xt, options) {\r\n                    var newObject = {};\r\n                    if (options " +
					"&& options.defineAs) {\r\n                        context[options.defineAs] = newObject;\r" +
					"\n                    }\r\n\r\n                    return newObject;\r\n                }\r\n            }\r" +
					"\n\r\n            var isEventFunction = function (key) {\r\n                return key === " +
					"\'addEventListener\' || key === \'removeEventListener\' || key === \'createEvent\' || key ==" +
					"= \'dispatchEvent\' || key.indexOf(\'on\') === 0;\r\n            };\r\n            // https:/" +
					"/issues.example/1139\r\n            var decorator = {" +
					"\r\n                get: function (target, key) {\r\n                    if (isEventFunctio" +
					"n(key)) {\r\n                        var wrappedFunction = target[key];\r\n                    " +
					"    return function () {\r\n                            wrappedFunction.apply(target, argu" +
					"ments);\r\n                        }\r\n                    } else {\r\n                    " +
					"    return target[key];\r\n                    }\r\n                },\r\n                set:" +
					" function (target, key, value) {\r\n                    target[key] = value;\r\n          " +
					"          return true;\r\n                }\r\n            };\r\n\r\n            if (type" +
					"of Proxy != \'undefined\') {\r\n                wrapper.unsafeWindow = new Proxy(window, d" +
					"ecorator);\r\n            } else {\r\n                wrapper.unsafeWindow = window;\r\n  " +
					"          }\r\n\r\n            copyProperties(wrapped, wrapper);\r\n        };\r\n\r\n        v" +
					"ar log = function (message) {\r\n            \'use strict\';\r\n            if (console &&" +
					" console.log) {\r\n                console.log(message);\r\n            }\r\n        };\r\n\t" +
					"\t\r\n        var isTinyIframe = function () {\r\n\r\n            var isIframe = (window.s" +
					"elf != window.top);\r\n            var width = window.innerWidth || document.documentE" +
					"lement.clientWidth;\r\n            var height = window.innerHeight || document.documentE" +
					"lement.clientHeight;\r\n            return (isIframe && ((width * height) < 100000))\r\n   " +
					"     }\r\n\r\n        /**\r\n         * clean up all userscript \"tracks\"\r\n         */\r\n" +
					"        var cleanUp = function () {\r\n\r\n            var currentScript = document.curren" +
					"tScript;\r\n            if (!currentScript) {\r\n                var scripts = document.ge" +
					"tElementsByTagName(\'script\');\r\n                currentScript = scripts[scripts.length" +
					" - 1];\r\n            }\r\n            var rootElement = currentScript.parentNode;\r\n        " +
					"    rootElement.removeChild(currentScript);\r\n        }\r\n\r\n\r\n        /**\r\n         * " +
					"\"main\" Userscript execution\r\n         */\r\n        var executeUserscript = function " +
					"() {\r\n\r\n            initializeWindowWrapper();\r\n            var SollenixSettings =");
			this.Write(this.ToStringHelper.ToStringWithCulture(this.ApiSettings.ToString()));
			this.Write(";\r\n            var protectionFunction = function (params) {\r\n                \'use stri" +
					"ct\';\r\n                return \"");
			this.Write(this.ToStringHelper.ToStringWithCulture(this.LeftToken));
			this.Write("\" + params + \"");
			this.Write(this.ToStringHelper.ToStringWithCulture(this.RightToken));
			this.Write("\";\r\n            };\r\n            var userscript = function (window, SollenixSettings, __" +
					"cyvinix_gm_commands_api) {\r\n                with (wrapper) {\r\n\t\t\t\t");
			this.Write(this.ToStringHelper.ToStringWithCulture(Resources.Count == 0 ? "// No resources" : "var GM_Resources=" + JsonConvert.SerializeObject(Resources)));
			this.Write(";\r\n\t\t\t\t");
			this.Write(this.ToStringHelper.ToStringWithCulture(ApiJs));
			this.Write("\r\n\t\t\t\t");
			this.Write(this.ToStringHelper.ToStringWithCulture(CollectionUtils.Join(Requires, "\r\n")));
			this.Write("\r\n\t\t\t\t");
			this.Write(this.ToStringHelper.ToStringWithCulture(Content));
			this.Write(" \r\n            }\r\n            };\r\n\r\n            (function () {\r\n                \'us" +
					"e strict\';\r\n                var runFlag = \"__cyvinix_run_flag\" + SollenixSettings.uniqueNa" +
					"me;\r\n                if (!wrapped[runFlag]) {\r\n                    wrapped[runFlag] = " +
					"true;\r\n                    if (!SollenixSettings.runAt || SollenixSettings.runAt == \"d" +
					"ocument-end\") {\r\n                        runAtDocumentEnd(function () {\r\n              " +
					"              userscript.call(wrapper, wrapper, SollenixSettings, window.__cyvinix_gm_comman" +
					"ds_api);\r\n                        })\r\n                    } else if (SollenixSettings.runAt" +
					" == \"document-body\") {\r\n                        runAtBody(function () {\r\n              " +
					"              userscript.call(wrapper, wrapper, SollenixSettings, window.__cyvinix_gm_comman" +
					"ds_api);\r\n                        })\r\n                    } else if (SollenixSettings.runAt" +
					" == \"document-idle\") {\r\n                        runAtDocumentEnd(function () {\r\n     " +
					"                       wrapper.setTimeout(function () {\r\n                             " +
					"   userscript.call(wrapper, wrapper, SollenixSettings, window.__cyvinix_gm_commands_api);\r\n" +
					"                            }, 1)\r\n                        })\r\n                    } e" +
					"lse {\r\n                        userscript.call(wrapper, wrapper, SollenixSettings, wind" +
					"ow.__cyvinix_gm_commands_api);\r\n                    }\r\n                } else {\r\n         " +
					"           log(\'Page tries to run userscript second time\');\r\n                }\r\n            }" +
					")();\r\n        }\r\n\r\n        try {\r\n            try {\r\n                // Do not " +
					"run into small iframes\r\n                if (!isTinyIframe()) {\r\n                    e" +
					"xecuteUserscript();\r\n                }               \r\n\r\n            } catch (ex) {\r\n     " +
					"           log(ex);\r\n            }\r\n\r\n            cleanUp();\r\n\r\n        } catch (ex)" +
					" {\r\n            log(ex);\r\n        }\r\n\r\n    })();");
            return this.GenerationEnvironment.ToString();
        }
    }
}
