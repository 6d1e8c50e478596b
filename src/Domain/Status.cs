/*
 * Holds a displayable status with a code, image, title, description and quantity, built either
 * from a StatusModel with translated text or from raw strings. Stackable statuses show the
 * quantity through Counter and keep the description as given, while non-stackable ones keep
 * Counter at 1 and format the quantity into the description.
 */
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;
using Orx.Core.LocalizationData;

namespace Orx.Core.Domain
{
    public class Status : BaseEntity
    {
        private readonly StatusModel _statusModel;
        private readonly bool _canStack;
        /// <summary>
        /// Keeps the unformatted description so that ChangeQuantity can format it again with a new
        /// quantity.
        /// </summary>
        private readonly string _descriptionFormat;
        public string Code { get; }
        public string Image { get; }
        public string Title { get; }
        public string Description { get; private set; }
        public int Quantity { get; private set; }
        public int Counter { get; private set; }

        public Status(StatusModel statusModel, int quantity) : this(statusModel, quantity, LocalizationDataManager.Translate(statusModel.DescriptionTranslation))
        {
        }

        /// <summary>
        /// _statusModel is set only by this constructor chain. A status built with the raw-string
        /// constructor has a null model, so ChangeQuantity on a non-stackable status uses the raw
        /// description there.
        /// </summary>
        public Status(StatusModel statusModel, int quantity, string statusDescription) : this(statusModel.Code, statusModel.Image, LocalizationDataManager.Translate(statusModel.TitleTranslation),
            statusDescription, quantity, statusModel.CanStack)
        {
            _statusModel = statusModel;
        }

        public Status(string code, string icon, string title, string description, int quantity, bool canStack)
        {
            Code = code;
            Image = icon;
            Title = title;
            Quantity = quantity;
            _canStack = canStack;
            _descriptionFormat = description;
            if (canStack)
            {
                Counter = quantity;
                Description = description;
            }
            else
            {
                Counter = 1;
                // The description is a format string with {0} for the quantity, so "Heals {0}"
                // with quantity 3 becomes "Heals 3".
                Description = string.Format(description, quantity);
            }

        }

        public void ChangeQuantity(int value)
        {
            Quantity = value;
            if (_canStack)
            {
                Counter = value;
            }
            else
            {
                // When a model exists, the format is translated again from the model on each
                // change instead of being taken from _descriptionFormat.
                Description = string.Format(_statusModel != null ? LocalizationDataManager.Translate(_statusModel.DescriptionTranslation) : _descriptionFormat, value);
            }
        }
    }
}
