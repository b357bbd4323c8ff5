/*
 * Base for models that validate themselves and cache the outcome: _isValid holds the cached
 * validity, with null meaning unknown, and _validationResults holds the results gathered for it.
 * Queries run a full validation only when forced, when the validity is unknown or when
 * ShouldValidate asks for it, and the results come from the model's type descriptor through
 * ValidateModel.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Brivilor.Core.Validation {
    public class ValidationContainer : IValidationContainer {
        private readonly List<IValidationResult> _validationResults = new List<IValidationResult>();
        private bool? _isValid;
        private bool _isValidating;

        [JsonIgnore]
        public bool IsValid => !HasErrors;

        [JsonIgnore]
        public bool HasErrors {
            get {
                Validate(false);
                return !_isValid.Value;
            }
        }

        protected virtual bool ShouldValidate() {
            return !_isValid.HasValue;
        }

        public bool Validate(bool force = true) {
            // A cached value is reused unless the call is forced or a subclass's ShouldValidate
            // asks for a rerun.
            if (_isValid.HasValue && !force && !ShouldValidate()) {
                return _isValid.GetValueOrDefault();
            }
            // The flag blocks reentry, so a call made during a run returns the current value
            // instead of recursing.
            if (!_isValidating) {
                _isValidating = true;

                ClearValidation();
                
                // Setting false before the run means nested calls, such as HasErrors reading
                // _isValid.Value or the Validate(false) inside GetValidationErrors, see false
                // rather than null.
                _isValid = false;
                
                PerformValidation(_validationResults);

                _isValid = GetValidationErrors().Count() == 0;
                
                _isValidating = false;
            }
            return _isValid.GetValueOrDefault();
        }
        
        protected virtual IList<IValidationResult> PerformValidation(IList<IValidationResult> list) {
            list ??= new List<IValidationResult>();
            // ValidateModel adds its results to this container through AddValidationResults, so
            // they land in _validationResults.
            this.ValidateModel();
            
            return list;
        }

        public IEnumerable<IValidationResult> GetValidationResults() {
            Validate(false);
            return _validationResults.ToArray();
        }

        public IEnumerable<IValidationResult> GetValidationResults(string propertyName) {
            Validate(false);
            return _validationResults.Where(p => string.Equals(p.Field, propertyName)).ToArray();
        }

        public IEnumerable<IValidationError> GetValidationErrors() {
            return GetValidationResults().Where(p => !p.Success).OfType<IValidationError>().ToArray();
        }

        public virtual void ClearValidation() {
            _validationResults.Clear();
            _isValid = null;
        }

        public virtual void ClearValidation(string propertyName) {
            var results = this.GetValidationResults(propertyName);
            // Reading the property's results may itself run a full validation first; _isValid is
            // then recomputed from what remains and becomes null when nothing is left.
            _validationResults.RemoveAll(p => results.Contains(p));
            _isValid = _validationResults.ToBoolean();
        }

        public void AddValidationResults(IEnumerable<IValidationResult> results) {
            if (results == null) return;
            _validationResults.AddRange(results);
            // Only a known true is lowered to false; while _isValid is null it stays null, so the
            // next query runs a full validation, which starts by clearing the list.
            if (_isValid == true && _validationResults.Where(p => !p.Success).OfType<IValidationError>().Any()) _isValid = false;
        }
    }
}
