/*
 * Turns an error code into user-facing error text by looking up app copy. Each method resolves an
 * IAppCopySetter from the Mvx container, registers copy ids derived from the error code (a title
 * id, the code itself, and a prompt or message id), waits for the copy, and keeps each looked-up
 * text unless its IdFailure flag is set. When the flag is set, it falls back to the error code or
 * to the caller's message. The two ToErrorPromptAsync overloads configure the given
 * IPromptFlowWorker and return it for chaining. BuildInlineErrorMessageWithTitle instead merges
 * title and message into one centered text.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public static class IPromptErrorExtensions
    {
        public async static Task<IPromptFlowWorker> ToErrorPromptAsync(this IPromptFlowWorker worker,
                                                                       string errorCode,
                                                                       IFormattedText errorMessage)
        {
            // IAppCopySetter is registered with RegisterType in ZenvimexCoreApp, so every call
            // here gets its own new setter instance.
            var copySetter = Mvx.Resolve<IAppCopySetter>();
            copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_TITLE(errorCode));
            copySetter.RegisterErrorCopy(errorCode);
            // Inside the callback only entries whose Id matches a registered id are used, and any
            // other entry is skipped. Because of the else-if order, a title match is taken before
            // an errorCode match.
            await copySetter.ApplyAsync((copy) =>
                {
                    foreach(IFormattedText f in copy)
                    {
                        if(f.Id == ZenvimexAppCopy.ERROR_TITLE(errorCode))
                        {
                            // A failed title lookup shows the bare code: for errorCode "E42" with
                            // no title copy, the title becomes "E42".
                            worker.WithTitle((f.IdFailure) ? new PhxFormattedText(errorCode) : f);
                        }
                        else if(f.Id == errorCode)
                        {
                            // Here the fallback is the caller's formatted message, passed through
                            // unchanged.
                            worker.WithMessage((f.IdFailure) ? errorMessage : f);
                        }
                    }
                });
            return worker;
        }

        public async static Task<IPromptFlowWorker> ToErrorPromptAsync(this IPromptFlowWorker worker,
                                                                       string errorCode,
                                                                       string errorMessage)
        {
            var copySetter = Mvx.Resolve<IAppCopySetter>();
            copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_TITLE(errorCode));
            copySetter.RegisterErrorCopy(errorCode);
            // This overload also asks for prompt copy, which becomes the label of the single
            // button.
            copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_PROMPT(errorCode));
            await copySetter.ApplyAsync((copy) =>
                {
                    foreach(IFormattedText f in copy)
                    {
                        
                        if(f.Id == ZenvimexAppCopy.ERROR_TITLE(errorCode))
                        {
                            worker.WithTitle((f.IdFailure) ? new PhxFormattedText(errorCode) : f);
                        }
                        else if (f.Id == errorCode)
                        {
                            
                            worker.WithMessage((f.IdFailure) ? new PhxFormattedText(errorMessage) : f);
                        }
                        else if(f.Id == ZenvimexAppCopy.ERROR_PROMPT(errorCode))
                        {
                            // With no prompt copy the standard OK option list is used; otherwise
                            // one positive option at index 0 carries the copy's text.
                            if(f.IdFailure)
                                worker.WithOptionList(PromptOption.OkList());
                            else
                                worker.WithOptionList(new List<IPromptOption>{
                                    new PromptOption()
                                        {
                                            Index = 0,
                                            Prompt = f.ToString(),
                                            Style = PromptStyle.Positive
                                        }
                                });
                        }
                    }
                });
            // The error code is attached after the copy step, whatever the lookups returned.
            worker.WithError(new PhxFormattedText(errorCode));
            return worker;
        }

        public async static Task<PhxFormattedText> BuildInlineErrorMessageWithTitle(this string errorCode,
                                                                       string errorMessage)
        {
            var copySetter = Mvx.Resolve<IAppCopySetter>();
            copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_TITLE(errorCode));
            copySetter.RegisterErrorCopy(errorCode);
            copySetter.RegisterErrorCopy(ZenvimexAppCopy.ERROR_MESSAGE(errorCode));
            // Unlike the prompt methods, this one refreshes the copy first and then reads it by id
            // with GetCopy. The message is read from the ERROR_MESSAGE id.
            await copySetter.RefreshCopyAsync();

            var title = copySetter.GetCopy(ZenvimexAppCopy.ERROR_TITLE(errorCode));

            if (title.IdFailure)
                title = new PhxFormattedText(errorCode);

            var message = copySetter.GetCopy(ZenvimexAppCopy.ERROR_MESSAGE(errorCode));

            if (message.IdFailure)
                message = new PhxFormattedText(errorMessage);

            // When fragments exist only the first fragment's text is kept, so any later fragments
            // are dropped; otherwise RawValue is used.
            var text = (message.ContentValue.Fragments != null) && (message.ContentValue.Fragments.Count > 0 )? 
                    message.ContentValue.Fragments[0].Text:
                    message.RawValue;
            
            var title_text = (title.ContentValue.Fragments != null) && (title.ContentValue.Fragments.Count > 0) ? 
                title.ContentValue.Fragments[0].Text : title.RawValue;

            // Both parts go into one white, centered fragment: title "Network" and message "Try
            // again" give "Network", a line break, then "Try again".
            var testContent = new ContentDefinition()
                .WithFragment(FragmentDefinition.DefaultFragmentDefinition()
                .WithFontColor(Phoenix.Core.Color.White)
                .WithFontSize(-1)
                .WithAlignment("center")
                .WithText(title_text + "\n" + text));

            return new PhxFormattedText().WithContentDefinition(testContent);

        }
    }
}
