# make test: build every part and run all tests; make run: build and start the program.
DOTNET   ?= dotnet
CONFIG   ?= Debug
NUGET_PACKAGES ?= $(HOME)/.nuget/packages
XUNIT    := $(NUGET_PACKAGES)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
APP_OUT  := evdeRel/bin/$(CONFIG)/net48
TEST_OUT := tests/bin/$(CONFIG)/net48
PROJECTS := evdeRel/evdeRel.csproj tests/tests.csproj
# A window needs a display: use Xvfb where there is none.
XRUN     := $(if $(DISPLAY),,xvfb-run -a)
# Mono's registry (the serial-port map) from a temp copy of stubs/registry.
REGISTRY := reg=$$(mktemp -d) && cp -r stubs/registry/. $$reg/ && export MONO_REGISTRY_PATH=$$reg

.PHONY: build test run clean

build:
	for p in $(PROJECTS); do $(DOTNET) build $$p -c $(CONFIG) -nologo -v q || exit 1; done

test: build
	$(REGISTRY) && cd $(TEST_OUT) && xvfb-run -a mono $(XUNIT) tests.dll -parallel none -noshadow

run: build
	$(REGISTRY) && cd $(APP_OUT) && $(XRUN) mono evdeRel.exe

clean:
	rm -rf */bin */obj
